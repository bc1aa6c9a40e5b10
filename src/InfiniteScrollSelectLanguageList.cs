/*
 * Builds one row per language with the current one marked, and gives each row a link back to this
 * list. Select stores the choice, saves the user info, rebuilds the rows with the new mark and
 * starts loading that language's text.
 */
using System.Collections.Generic;

/// <summary>
/// The languages the game's text comes in; picking one keeps it as the player's language and loads its text.
/// </summary>
public class InfiniteScrollSelectLanguageList : InfiniteScrollDataList<InfiniteScrollSelectLanguageListItem, InfiniteScrollSelectLanguageListItem.Entry>
{
	private List<UILabel.Language> languages = new List<UILabel.Language>();

	public void Initialize(List<UILabel.Language> _languages, int _current)
	{
		languages = _languages ?? new List<UILabel.Language>();
		List<InfiniteScrollSelectLanguageListItem.Entry> rows = new List<InfiniteScrollSelectLanguageListItem.Entry>();
		foreach (UILabel.Language language in languages)
		{
			// Marking compares the enum's number with _current, e.g. a language whose value is 2
			// is marked when _current is 2.
			rows.Add(new InfiniteScrollSelectLanguageListItem.Entry { language = language, isSelected = (int)language == _current });
		}
		SetDatas(rows);
	}

	public void Select(UILabel.Language _language)
	{
		ed.language = (LANGUAGE)(int)_language;
		ed.userInfo.Save();
		// Reuses the kept languages, so the same rows come back with only the mark moved; SetDatas
		// also scrolls the list to the top.
		Initialize(languages, (int)_language);
		StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageDataCoroutine(SingleObject<NetworkManager>.instance.asset_bundle_list, null));
	}

	protected override void SetItem(InfiniteScrollSelectLanguageListItem item, InfiniteScrollSelectLanguageListItem.Entry data)
	{
		item.scrollList = this;
		item.SetData(data);
	}
}
