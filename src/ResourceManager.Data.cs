using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The data half of ResourceManager: language text, the texture name tables, and the master lists
// that the loaders read from text assets.
public partial class ResourceManager
{
	public enum TextureNamesType
	{
		StoryBg,
		StoryChara,
		StoryPicture,
		Card,
		UnitGashaBg,
		Icon,
		Thumbnail,
		MapObj,
		StageBannerStory,
		StageBannerEvent,
		GimmickSymbol,
		AchievementsTextures,
		StageBannerGaiden,
		AchievementsCharaIcons,
		HomeHelp,
		Description,
	}

	public enum SpriteTextType
	{
		Sprite,
		Motion,
		Texture,
		Effect,
		CutIn,
		Bg,
		Gimmick,
	}

	// Text of the current language by key.
	public Dictionary<string, string> getLanguageString = new Dictionary<string, string>();
	// The languages the game offers.
	public List<UILabel.Language> getLanguageList = new List<UILabel.Language>();

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	// Atlases the stage banners and gimmick symbols are cut from (filled as their images load).
	public TextureCombiner stageBannerStoryTextureCombiner = new TextureCombiner(512, 128, 2048);
	public TextureCombiner gimmickSymbolTextureCombiner = new TextureCombiner(64, 64, 512);

	public GashaTicketList gashaTicketList = new GashaTicketList();
	public GemLimitedList gemLimitedList = new GemLimitedList();
	public EvoAbilityTree evoAbilityTree = new EvoAbilityTree();
	// The limit break's materials, in the ability tree's form: each character with the material
	// characters a break uses up.
	public EvoAbilityTree exLimitMaterial = new EvoAbilityTree();

	readonly Dictionary<TextureNamesType, SortedDictionary<int, string>> textureNames = new Dictionary<TextureNamesType, SortedDictionary<int, string>>();
	readonly Dictionary<SpriteTextType, List<string>> spriteTexts = new Dictionary<SpriteTextType, List<string>>();

	// A language file: {"languages": [...], "text": {"key": "value", ...}}.
	class LanguageFile
	{
		public List<UILabel.Language> languages = new List<UILabel.Language>();
		public Dictionary<string, string> text = new Dictionary<string, string>();
	}

	// Every language file names the languages it offers; the text is the selected language's file's.
	public void SetLanguageData(UnityEngine.Object asset, bool isSelected)
	{
		LanguageFile file = StringUtil.Deserialize<LanguageFile>(((TextAsset)asset).text, true);
		if (isSelected)
		{
			getLanguageString = file.text;
		}
		getLanguageList = getLanguageList.Union(file.languages).OrderBy(language => language).ToList();
	}

	// A texture list text: one "id,asset name" per line.
	public void SetTextureNames(TextureNamesType type, string text)
	{
		SortedDictionary<int, string> names = new SortedDictionary<int, string>();
		foreach (string line in text.Split('\n'))
		{
			string[] cols = line.Trim().Split(',');
			int id;
			if (cols.Length >= 2 && int.TryParse(cols[0], out id))
			{
				names[id] = cols[1].Trim();
			}
		}
		textureNames[type] = names;
	}

	public List<int> GetTextureIds(TextureNamesType type)
	{
		SortedDictionary<int, string> names;
		return textureNames.TryGetValue(type, out names) ? new List<int>(names.Keys) : new List<int>();
	}

	public string GetTextureAssetName(TextureNamesType type, int id)
	{
		SortedDictionary<int, string> names;
		string name;
		if (textureNames.TryGetValue(type, out names) && names.TryGetValue(id, out name))
		{
			return name;
		}
		return string.Empty;
	}

	// A sprite file list: one file name per line.
	public void SetSpriteTexts(SpriteTextType type, string text)
	{
		List<string> list = new List<string>();
		foreach (string line in text.Split('\n'))
		{
			if (line.Trim().Length > 0)
			{
				list.Add(line.Trim());
			}
		}
		spriteTexts[type] = list;
	}

	public List<ConnectSkill> LoadConnectSkillDataList(UnityEngine.Object asset, bool useBin)
	{
		return StringUtil.Deserialize<List<ConnectSkill>>(((TextAsset)asset).text, true) ?? new List<ConnectSkill>();
	}

	public List<ArenaList> LoadPvPListData(UnityEngine.Object asset)
	{
		return StringUtil.Deserialize<List<ArenaList>>(((TextAsset)asset).text, true) ?? new List<ArenaList>();
	}

	public void LoadPvPListData(UnityEngine.Object asset, Action<List<ArenaList>> callback)
	{
		callback(LoadPvPListData(asset));
	}

	// The league's data (cycles, seasons, leagues, titles, rankings) comes with the master data
	// (master/league.json), so once that is loaded the league screens can open.
	public IEnumerator LoadLeagueResources(uint cycleId, uint seasonId, Action succeeded, Action failed)
	{
		yield return null;
		if (succeeded != null)
		{
			succeeded();
		}
	}
}
