using System;
using UnityEngine;

/// <summary>
/// A gift of the present box: its icon, name and count, the message it came with and the time
/// left to take it; the receive button hands the row to UIManager, which runs the receive.
/// </summary>
public class InfiniteScrollPresentBoxListItem : InfiniteScrollDataListItem
{
	public GameObject presentIconBasePrefab;
	public Transform iconAnchor;
	public UILabel nameLabel;
	public UILabel messageLabel;
	public UILabel limitLabel;

	[NonSerialized]
	public Net.BoxData boxData;

	private PresentIconBase icon;
	private Action onReceive;

	public void SetData(Net.BoxData _boxData, Action _onReceive)
	{
		boxData = _boxData;
		onReceive = _onReceive;
		if (icon == null)
		{
			icon = ResourceManager.CreateObject<PresentIconBase>(presentIconBasePrefab, iconAnchor);
		}
		icon.EditItemData(_boxData);
		nameLabel.text = ed.GetPresentText(_boxData);
		messageLabel.text = _boxData.message ?? string.Empty;
		bool hasLimit = _boxData.expire_date != default(DateTime) && !ed.IsForeverTime(_boxData.expire_date);
		limitLabel.gameObject.SetActive(hasLimit);
		if (hasLimit)
		{
			limitLabel.text = ed.GetRemainTimeText(_boxData.expire_date);
		}
	}

	public void OnClickReceive()
	{
		if (onReceive == null)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		um.OnClickSelectPresent(this, onReceive);
	}
}
