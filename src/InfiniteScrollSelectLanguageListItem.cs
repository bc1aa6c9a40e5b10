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

	// The row's look: the first commit's language row, made from its prefab.
	public GameObject languagePrefab;
	[NonSerialized]
	public SelectLanguageListItem item;

	[NonSerialized]
	public InfiniteScrollSelectLanguageList scrollList;

	private Entry entry;

	public override void Awake()
	{
		base.Awake();
		item = ResourceManager.CreateObject<SelectLanguageListItem>(languagePrefab, transform);
	}

	public void SetData(Entry _entry)
	{
		entry = _entry;
		item.SetData(listNo, _entry.language, _entry.language.ToString(), _entry.isSelected);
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
