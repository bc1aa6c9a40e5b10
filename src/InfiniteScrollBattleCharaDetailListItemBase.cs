using UnityEngine;
using BattleScript;

// One connect skill in a unit's battle detail: its label, lit while it is awake.
public class InfiniteScrollBattleCharaDetailListItemBase : MonoBehaviour
{
	public UILabel nameLabel;

	public void SetConnect(ConnectBuff connect)
	{
		nameLabel.text = connect.getLabel;
		nameLabel.color = connect.IsWakeUp ? Color.white : Color.gray;
	}
}
