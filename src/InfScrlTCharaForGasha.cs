using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bonus character list of a gacha: hands its entries and the gacha to the scroll list.
/// </summary>
public class InfScrlTCharaForGasha : MonoBehaviour
{
	public InfScrlTCharaForGashaList scrollList;

	public void Initialize(List<ExternalData.TokkouCharaWithStage> _tokkouCharas, SelectGashaData.GashaType _gashaType, uint _gashaId)
	{
		scrollList.Initialize(_tokkouCharas, _gashaType, _gashaId);
	}
}
