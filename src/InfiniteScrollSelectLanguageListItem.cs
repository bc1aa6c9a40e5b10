using System;
using UnityEngine;

/// <summary>
/// A language of the setting page's language list; the one in use is marked, a tap picks it.
/// </summary>
public class InfiniteScrollSelectLanguageListItem : InfiniteScrollDataListItem
{
	[Serializable]
	public class Entry
	{
		public UILabel.Language language;
		public bool isSelected;
	}

	public UILabel nameLabel;
	public GameObject selectMark;

	[NonSerialized]
	public InfiniteScrollSelectLanguageList scrollList;

	private Entry entry;

	public void SetData(Entry _entry)
	{
		entry = _entry;
		nameLabel.text = _entry.language.ToString();
		selectMark.SetActive(_entry.isSelected);
	}

	public void OnClickSelectLanguage()
	{
		if (entry == null || entry.isSelected)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		scrollList.Select(entry.language);
	}
}
