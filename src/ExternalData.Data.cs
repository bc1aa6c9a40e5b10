/*
 * Holds the game's master tables in one singleton and fills them from text assets, then answers
 * the screens' lookups from them. Each loader reads its asset through Read, which falls back to an
 * empty object when the asset is not text or deserializes to null, and either clears and refills
 * its table or replaces it outright. Units resolve through the league, player and enemy tables in
 * that order. Skill texts format a language entry with values pulled out of the skill's script.
 * Stage lookups search the stage list, with a per-mission cache that the stage and mission loaders
 * clear. The text and time helpers build item labels and remaining-time strings from language
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

// The master data: the tables the loaders fill (units, skills, stages, missions, bosses...) and
// the lookups and text helpers the screens read them through.
public partial class ExternalData : SingleObject<ExternalData>
{
	enum stateType
	{
		Range,
		Attribte,
		Affiliation,
	}

	enum limitedType
	{
		match,
		either,
		otherThan,
	}

	// The missions each unit drops in; a unit with none gives null.
	public class UnitDropMissionList
	{
		/// <summary>
		/// Keyed by unit id; a unit's list is created by Add when its first drop mission arrives.
		/// </summary>
		readonly Dictionary<int, List<UnitDropMissionIdData>> table = new Dictionary<int, List<UnitDropMissionIdData>>();

		public List<UnitDropMissionIdData> this[int unitId]
		{
			get
			{
				List<UnitDropMissionIdData> list;
				// A unit with no entries gives null rather than an empty list, so callers must
				// check for null.
				return table.TryGetValue(unitId, out list) ? list : null;
			}
		}

		public void Add(int unitId, UnitDropMissionIdData data)
		{
			List<UnitDropMissionIdData> list;
			if (!table.TryGetValue(unitId, out list))
			{
				// The chained assignment both stores the new list and keeps it in the local, so
				// the Add below lands in the stored list. Duplicate entries are appended, not
				// merged.
				table[unitId] = list = new List<UnitDropMissionIdData>();
			}
			list.Add(data);
		}
	}

	public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
	public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	public AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }

	UserInfo _userInfo;
	public UserInfo userInfo
	{
		// The first read calls UserInfo.Load and caches the result, and every later read returns
		// that same object.
		get { return _userInfo ?? (_userInfo = UserInfo.Load()); }
	}

	/// <summary>
	/// albumUnits is the subset of units whose albumId is above zero; SetUnitList refills both
	/// together.
	/// </summary>
	public Dictionary<uint, Unit> units = new Dictionary<uint, Unit>();
	public Dictionary<uint, Unit> enemyUnits = new Dictionary<uint, Unit>();
	public Dictionary<uint, Unit> albumUnits = new Dictionary<uint, Unit>();
	Dictionary<uint, Skill> skills = new Dictionary<uint, Skill>();
	Dictionary<uint, PassiveSkill> passiveSkills = new Dictionary<uint, PassiveSkill>();
	Dictionary<uint, PassiveSkill> buddySkills = new Dictionary<uint, PassiveSkill>();
	Dictionary<uint, PassiveSkill> fieldSkills = new Dictionary<uint, PassiveSkill>();
	Dictionary<uint, PassiveSkill> abilities = new Dictionary<uint, PassiveSkill>();
	Dictionary<uint, CircleData> circleDatas = new Dictionary<uint, CircleData>();
	public List<UnitTypeData> unitTypeList = new List<UnitTypeData>();
	List<ConnectSkill> connectSkillDataList = new List<ConnectSkill>();
	public Dictionary<int, BossList> bosses = new Dictionary<int, BossList>();
	List<StageData> stageDatas = new List<StageData>();
	public Dictionary<uint, MissionInfo> missionInfoList = new Dictionary<uint, MissionInfo>();
	UnitDropMissionList unitDropMissionData = new UnitDropMissionList();
	public Dictionary<uint, List<int>> mapGimmickListData = new Dictionary<uint, List<int>>();
	List<GimmickData> gimmickDataList = new List<GimmickData>();
	public Dictionary<uint, List<Net.ItemPackageData>> missionRewardData = new Dictionary<uint, List<Net.ItemPackageData>>();
	public List<string> storyTextureList = new List<string>();
	public object aiData;
	List<SpecialAttackData> specialAttackDataList = new List<SpecialAttackData>();
	public PlayerParamInfo playerParamInfo = new PlayerParamInfo();
	public List<ShinobiAchievementsData> achievementsDataList = new List<ShinobiAchievementsData>();
	public List<DescriptionDisplayData> descriptionDisplayDataList = new List<DescriptionDisplayData>();
	public List<BeginnerSignData> beginnerSignDataList = new List<BeginnerSignData>();
	public CommonParameters beginnerSignCommonParameters = new CommonParameters();
	HomeHelpDataWrapper helpData = new HomeHelpDataWrapper();
	// What the header's help button does on each transit mode (master/transitmodeparam.json).
	List<TransitModeParamData> transitModeParamDataList = new List<TransitModeParamData>();

	class BeginnerSignFile
	{
		public List<BeginnerSignData> signDataList = new List<BeginnerSignData>();
		public CommonParameters commonParameters = new CommonParameters();
	}

	static readonly int[] lastDays = { 0, 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

	/// <summary>
	/// A null asset, a non-text asset or text that deserializes to null all give a fresh T, so
	/// loaders can iterate the result without null checks.
	/// </summary>
	static T Read<T>(UnityEngine.Object asset) where T : class, new()
	{
		TextAsset text = asset as TextAsset;
		if (text == null)
		{
			return new T();
		}
		return StringUtil.Deserialize<T>(text.text, true) ?? new T();
	}

	#region Loaders

	public void SetUnitList(UnityEngine.Object asset, bool _useBin, Action finished)
	{
		// Clearing first means units missing from the new list disappear; a repeated id later in
		// the list overwrites the earlier one.
		units.Clear();
		albumUnits.Clear();
		foreach (Unit unit in Read<List<Unit>>(asset))
		{
			units[unit.id] = unit;
			if (unit.albumId > 0)
			{
				albumUnits[unit.id] = unit;
			}
		}
		// The callback runs synchronously, after both tables are filled.
		if (finished != null)
		{
			finished();
		}
	}

	// The in-app game (tutorial battle) reads the same unit list.
	public void SetInAppGameUnitList(UnityEngine.Object asset, bool _useBin, Action finished)
	{
		// Both loaders fill the same tables, so this replaces the main unit list rather than
		// adding to it.
		SetUnitList(asset, _useBin, finished);
	}

	public void SetEnemyUnitList(UnityEngine.Object asset, bool _useBin, Action finished)
	{
		enemyUnits.Clear();
		foreach (Unit unit in Read<List<Unit>>(asset))
		{
			enemyUnits[unit.id] = unit;
		}
		if (finished != null)
		{
			finished();
		}
	}

	public void SetUnitLeagueDataList(UnityEngine.Object asset, bool _useBin, Action finished)
	{
		// GetUnit consults this table first, but only in League battle mode.
		leagueUnits.Clear();
		foreach (Unit unit in Read<List<Unit>>(asset))
		{
			leagueUnits[unit.id] = unit;
		}
		if (finished != null)
		{
			finished();
		}
	}

	Dictionary<uint, Unit> leagueUnits = new Dictionary<uint, Unit>();

	public void SetSkillList(UnityEngine.Object asset, bool _useBin)
	{
		// ToDictionary throws on a repeated id, and the field is assigned only after the
		// dictionary is built, so the previous table stays in place if it throws; the same holds
		// for the skill, ability and circle loaders below.
		skills = Read<List<Skill>>(asset).ToDictionary(s => s.id);
	}

	public void SetPassiveSkillList(UnityEngine.Object asset, bool _useBin)
	{
		passiveSkills = Read<List<PassiveSkill>>(asset).ToDictionary(s => s.id);
	}

	public void SetBuddySkillList(UnityEngine.Object asset, bool _useBin)
	{
		buddySkills = Read<List<PassiveSkill>>(asset).ToDictionary(s => s.id);
	}

	public void SetFieldSkillList(UnityEngine.Object asset, bool _useBin)
	{
		fieldSkills = Read<List<PassiveSkill>>(asset).ToDictionary(s => s.id);
	}

	public void SetAbilityList(UnityEngine.Object asset, bool _useBin)
	{
		abilities = Read<List<PassiveSkill>>(asset).ToDictionary(s => s.id);
	}

	public void SetUnitTypeList(UnityEngine.Object asset, bool _useBin)
	{
		unitTypeList = Read<List<UnitTypeData>>(asset);
	}

	public void SetCircleData(UnityEngine.Object asset)
	{
		circleDatas = Read<List<CircleData>>(asset).ToDictionary(c => c.id);
	}

	public void SetBossList(UnityEngine.Object asset)
	{
		bosses.Clear();
		// Bosses are keyed by bossId; a later entry with the same id replaces the earlier one.
		foreach (BossList boss in Read<BossListData>(asset).bosses)
		{
			bosses[boss.bossId] = boss;
		}
	}

	// A texture list text ("id,asset name" lines) into ResourceManager's table of that type.
	public void SetTextList(UnityEngine.Object asset, ResourceManager.TextureNamesType type)
	{
		TextAsset text = asset as TextAsset;
		// A missing or non-text asset is passed on as an empty string, not null.
		rm.SetTextureNames(type, text == null ? string.Empty : text.text);
	}

	public void SetSpriteTextList(UnityEngine.Object asset, ResourceManager.SpriteTextType type)
	{
		TextAsset text = asset as TextAsset;
		rm.SetSpriteTexts(type, text == null ? string.Empty : text.text);
	}

	public void SetStoryTextureList(UnityEngine.Object asset)
	{
		storyTextureList = Read<List<string>>(asset);
	}

	// The enemy AI patterns are kept as read; the battle takes them from here.
	public void SetAIData(UnityEngine.Object asset, Action finished)
	{
		TextAsset text = asset as TextAsset;
		// The raw text is stored as is; it is null when the asset is not a TextAsset.
		aiData = text == null ? null : text.text;
		if (finished != null)
		{
			finished();
		}
	}

	public void SetStageInfo(UnityEngine.Object asset)
	{
		stageDatas = Read<StageInfo>(asset).stages;
		// The mission-to-stage cache holds references into the old stage list, so it must be
		// emptied whenever the list is replaced.
		cacheStageData.Clear();
	}

	public void SetMissionInfos(UnityEngine.Object asset, Action finished)
	{
		missionInfoList.Clear();
		foreach (MissionInfo info in Read<List<MissionInfo>>(asset))
		{
			missionInfoList[info.missionId] = info;
		}
		// The cache's fallback goes through MissionInfo.stageId, so new mission data also clears
		// it.
		cacheStageData.Clear();
		if (finished != null)
		{
			finished();
		}
	}

	public void SetGimmickData(UnityEngine.Object asset)
	{
		gimmickDataList = Read<List<GimmickData>>(asset);
	}

	public List<GimmickData> GetGimmickDataList()
	{
		return gimmickDataList;
	}

	public void SetUnitDropMissionListData(UnityEngine.Object asset)
	{
		// A fresh instance replaces the old one, because UnitDropMissionList has no way to clear;
		// unit ids are cast to int for its key.
		unitDropMissionData = new UnitDropMissionList();
		foreach (UnitDropMissionIdData data in Read<List<UnitDropMissionIdData>>(asset))
		{
			unitDropMissionData.Add((int)data.unitId, data);
		}
	}

	public void SetMapGimmickListData(UnityEngine.Object asset)
	{
		mapGimmickListData = Read<Dictionary<uint, List<int>>>(asset);
	}

	public void SetMissionRewardData(UnityEngine.Object asset)
	{
		missionRewardData = Read<Dictionary<uint, List<Net.ItemPackageData>>>(asset);
	}

	// The small master tables (master/<name>.json), told apart by the file's name.
	public void SetMasterData(UnityEngine.Object asset)
	{
		// The asset's name must match one case exactly, including lower case; an unknown name only
		// logs a warning and leaves every table unchanged.
		switch (asset.name)
		{
			case "playerparaminfo": playerParamInfo = Read<PlayerParamInfo>(asset); break;
			case "specialattackdata": specialAttackDataList = Read<List<SpecialAttackData>>(asset); break;
			case "gashaticketlist": rm.gashaTicketList = Read<GashaTicketList>(asset); break;
			case "gemlimitedlist": rm.gemLimitedList = Read<GemLimitedList>(asset); break;
			case "evoabilitytree": rm.evoAbilityTree = Read<EvoAbilityTree>(asset); break;
			// This table is read with the same EvoAbilityTree type as the one above.
			case "exlimitmaterial": rm.exLimitMaterial = Read<EvoAbilityTree>(asset); break;
			case "achievements": SetAchievementsMaster(Read<ShinobiAchievementsAsset>(asset)); break;
			case "submission": subMissionDataList = Read<List<SubMissionData>>(asset); break;
			case "descriptiondisplay": descriptionDisplayDataList = Read<List<DescriptionDisplayData>>(asset); break;
			// This file carries two parts, and both fields are replaced together from the same
			// read.
			case "beginnersign":
				BeginnerSignFile sign = Read<BeginnerSignFile>(asset);
				beginnerSignDataList = sign.signDataList;
				beginnerSignCommonParameters = sign.commonParameters;
				break;
			case "scenelabelcontents": SceneLabelContentsData.Set(Read<List<SceneLabelContentsAsset>>(asset)); break;
			case "homehelp": helpData.SetHelpData2(Read<HelpDirectoryWrapper2>(asset)); break;
			case "transitmodeparam": transitModeParamDataList = Read<List<TransitModeParamData>>(asset); break;
			case "pvplist": SetPvPListData(asset); break;
			case "league": SetLeagueMaster(Read<LeagueMaster>(asset)); break;
			case "schedule": schedule = Read<Schedule>(asset); break;
			case "stageopen": SetStageOpenData(asset); break;
			case "news": SetNewsList(asset); break;
			case "descriptiontext": descriptionTexts = Read<Dictionary<string, string>>(asset); break;
			default: Debug.LogWarning("ExternalData: unknown master data " + asset.name); break;
		}
	}

	// The language textures that ship with the app and those downloaded are listed with the
	// bundles; the stand-in has no language textures, so only their names are kept.
	public List<string> bootLanguageTextures = new List<string>();
	public List<string> downloadLanguageTextures = new List<string>();

	public void SetBootLanguageTextureList(List<AssetBundleAssetData> list)
	{
		// Only assets whose path contains "/string/" are kept, and only their asset names are
		// stored.
		bootLanguageTextures = list.Where(d => d.asset_path.Contains("/string/")).Select(d => d.asset_name).ToList();
	}

	public void SetDownloadLanguageTextureList(List<AssetBundleAssetData> list)
	{
		downloadLanguageTextures = list.Where(d => d.asset_path.Contains("/string/")).Select(d => d.asset_name).ToList();
	}

	#endregion

	#region Units and skills

	/// <summary>
	/// The lookup order is the league table (League mode only), then player units, then enemy
	/// units. For example, an id present in both units and enemyUnits returns the player's entry.
	/// An id found nowhere gives null.
	/// </summary>
	public Unit GetUnit(uint _unitId, GameConfig.BattleMode mode = GameConfig.BattleMode.Normal)
	{
		Unit unit;
		if (mode == GameConfig.BattleMode.League && leagueUnits.TryGetValue(_unitId, out unit))
		{
			return unit;
		}
		if (units.TryGetValue(_unitId, out unit) || enemyUnits.TryGetValue(_unitId, out unit))
		{
			return unit;
		}
		return null;
	}

	// The league battles use the league's unit values.
	public Unit GetUnit(uint _unitId, GameConfig.StageCategory category)
	{
		// The League and RTPvPChamp categories map to League mode; every other category uses the
		// normal tables.
		return GetUnit(_unitId, category == GameConfig.StageCategory.League || category == GameConfig.StageCategory.RTPvPChamp ? GameConfig.BattleMode.League : GameConfig.BattleMode.Normal);
	}

	public Skill GetSkill(uint _id)
	{
		return skills.GetValueOrDefault(_id);
	}

	public PassiveSkill GetBuddySkills(uint _id)
	{
		return buddySkills.GetValueOrDefault(_id);
	}

	public PassiveSkill GetFieldSkills(uint _id)
	{
		return fieldSkills.GetValueOrDefault(_id);
	}

	public CircleData GetCircleData(uint _id)
	{
		return circleDatas.GetValueOrDefault(_id);
	}

	// The values of a script's commands ("Attack:120%&AtkDown:20%,2" gives 120%, 20%, 2) as format
	// arguments for its text.
	public object[] GetScriptParams(string script)
	{
		List<object> values = new List<object>();
		// Commands are split on '&' with empty pieces dropped, so a null or empty script gives an
		// empty array.
		foreach (string command in (script ?? string.Empty).Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			// When a command has no ':', IndexOf returns -1 and Substring(0) keeps the whole
			// command; for example, "Heal,3" gives "Heal" and "3".
			string body = command.Substring(command.IndexOf(':') + 1);
			foreach (string part in body.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				values.Add(part.Trim());
			}
		}
		return values.ToArray();
	}

	public string GetSkillInfoText(uint _skillId)
	{
		return GetSkillInfoText(GetSkill(_skillId));
	}

	public string GetSkillInfoText(Skill skill)
	{
		if (skill == null)
		{
			return string.Empty;
		}
		// The values fill {0}, {1}... in script order, so the language text must not use a
		// placeholder index past their count, or string.Format throws.
		return string.Format(GetLanguageData(skill.langInfoID), GetScriptParams(skill.script));
	}

	/// <summary>
	/// This is shared by the field and buddy skill texts; passive skills take their text from
	/// infoLangId rather than langInfoID.
	/// </summary>
	static string PassiveText(ExternalData ed, PassiveSkill skill)
	{
		if (skill == null)
		{
			return string.Empty;
		}
		return string.Format(ed.GetLanguageData(skill.infoLangId), ed.GetScriptParams(skill.script));
	}

	public string GetFieldSkillInfoText(uint _id)
	{
		return PassiveText(this, GetFieldSkills(_id));
	}

	public string GetBuddySkillInfoText(uint _id)
	{
		return PassiveText(this, GetBuddySkills(_id));
	}

	// Shows a unit's cost on its label.
	public void SetUnitCost(UILabel label, Unit unit, Net.CharaData chara)
	{
		SetUnitCost(label, unit, (CharaUnitData)chara);
	}

	public void SetUnitCost(UILabel label, Unit unit, CharaUnitData chara)
	{
		if (label != null && unit != null)
		{
			label.text = unit.cost.ToString();
		}
	}

	public void SetStatusUpLabel(UILabel label, bool isUp)
	{
		if (label != null)
		{
			// A raised status shows in a gold tint, anything else in white.
			label.color = isUp ? new Color(1f, 0.85f, 0.2f) : Color.white;
		}
	}

	// The highest rarity the unit reaches through its evolutions.
	public int GetMaxEvoRareValue(uint _unitId)
	{
		Unit unit = GetUnit(_unitId);
		int rare = 0;
		// This follows evoId from unit to unit, keeping the highest rare. For example, rare 3,
		// then 4, then 5 gives 5. The guard stops after 20 steps, so a loop in the evolution data
		// cannot hang. An unknown unit gives 0.
		for (int guard = 0; unit != null && guard < 20; guard++)
		{
			rare = Math.Max(rare, unit.rare);
			unit = unit.evoId > 0 ? GetUnit(unit.evoId) : null;
		}
		return rare;
	}

	public bool IsExLimitTarget(Unit unit)
	{
		return unit != null && unit.IsExLimitEnabled();
	}

	// True when the drawn character raises an ability of a unit the player already has: it has an
	// ability tree and the player owns it or one of its tree targets.
	public bool CheckAbilityUpCharaData(Net.CharaData chara, Unit unit, List<uint> abilityTreeIds)
	{
		// An empty tree list gives false even when the player owns the drawn character itself.
		if (unit == null || abilityTreeIds == null || abilityTreeIds.Count == 0)
		{
			return false;
		}
		// Either the same chara_id or any tree id among the owned units is enough.
		foreach (Net.CharaData owned in userCharas.Values)
		{
			if (owned.chara_id == chara.chara_id || abilityTreeIds.Contains(owned.chara_id))
			{
				return true;
			}
		}
		return false;
	}

	// In the album and already seen there (a unit first got is new until then).
	public bool IsGetAlbumChara(uint _charaId)
	{
		// newAlbumIds holds ids still marked as new, so a unit counts only when got and no longer
		// new.
		return userInfo.newAlbumIds.Contains(_charaId) == false && albumGetIds.Contains(_charaId);
	}

	public List<uint> albumGetIds = new List<uint>();

	public string GetBossBoostText(BossBoost boost, bool isDetail)
	{
		if (boost == null)
		{
			return string.Empty;
		}
		// The key is built from the boost type's number, for example type 3 gives "boss_boost_3",
		// or "boss_boost_3_detail" for the detail text. The boost's turn and first parameter are
		// the format arguments.
		string key = "boss_boost_" + (int)boost.boostType;
		return isDetail ? GetLanguageData(key + "_detail", boost.boostTurn, boost.boostParam1) : GetLanguageData(key, boost.boostTurn, boost.boostParam1);
	}

	public HomeHelpData2 getHelpData
	{
		get { return helpData.GetHelpData2; }
	}

	// The help page chosen in the help lists: sub page selectHelpSubIndex of main page
	// selectDescriptionIndex, or the main page's own text when it has no such sub page.
	public HelpSubDirectory GetHelpSubData()
	{
		HelpMainDirectory main = getHelpData == null ? null : getHelpData.GetData(selectDescriptionIndex);
		if (main == null)
		{
			// A missing main page gives a blank page rather than null, so callers can read its
			// fields directly.
			return new HelpSubDirectory();
		}
		HelpSubDirectory sub = main.GetDirectoryData(selectHelpSubIndex);
		if (sub == null)
		{
			sub = new HelpSubDirectory();
			sub.TitleLangId = main.TitleLangId;
			sub.LangId = main.LangId;
		}
		return sub;
	}

	// The header settings of a transit mode (no help button where the data names none).
	public TransitModeParamData GetTransitModeParamData(TransitMode mode)
	{
		// The fallback is a new object on every call and is never added to the list.
		return transitModeParamDataList.Find(data => data.transitMode == mode) ?? new TransitModeParamData { transitMode = mode };
	}

	#endregion

	#region Stages and missions

	/// <summary>
	/// This maps mission ids to their stages and also stores null results, so a miss is not
	/// searched again until a loader clears it.
	/// </summary>
	readonly Dictionary<uint, StageData> cacheStageData = new Dictionary<uint, StageData>();

	public StageData GetStageData(int _stageId)
	{
		// This returns the first stage with that id in any category; the overload below prefers a
		// match in the given category and falls back here.
		return stageDatas.Find(s => s.id == _stageId);
	}

	public StageData GetStageData(GameConfig.StageCategory _category, int _stageId)
	{
		return stageDatas.Find(s => s.id == _stageId && s.category == (int)_category) ?? GetStageData(_stageId);
	}

	public List<StageData> GetStageDatas(GameConfig.StageCategory _category)
	{
		return stageDatas.FindAll(s => s.category == (int)_category);
	}

	public GameConfig.StageCategory GetStageCategoryId(int _stageId)
	{
		StageData stage = GetStageData(_stageId);
		// An unknown stage id is reported as Story.
		return stage == null ? GameConfig.StageCategory.Story : (GameConfig.StageCategory)stage.category;
	}

	// The stage a mission belongs to.
	public StageData GetCacheStageData(uint _missionId)
	{
		StageData stage;
		if (!cacheStageData.TryGetValue(_missionId, out stage))
		{
			// This takes the first stage whose mission list holds the mission, and otherwise the
			// stage named by the mission's stageId.
			stage = stageDatas.Find(s => s.missionList.Contains(_missionId));
			if (stage == null)
			{
				MissionInfo info = GetMissionInfo(_missionId);
				stage = info == null ? null : GetStageData((int)info.stageId);
			}
			cacheStageData[_missionId] = stage;
		}
		return stage;
	}

	public MissionInfo GetMissionInfo(uint _missionId)
	{
		MissionInfo info;
		return missionInfoList.TryGetValue(_missionId, out info) ? info : null;
	}

	#endregion

	#region Text

	// The name of an item type ("common_item_<type>"), or of the ticket, limited jewel or unit the
	// id names.
	public string GetItemLanguage(uint _type, uint _id = 0)
	{
		// The raw type number is cast to the present item type; only three types use the id.
		switch ((GameConfig.PresentItemType)_type)
		{
			case GameConfig.PresentItemType.GashaTicket:
				if (_id > 0)
				{
					return GetGashaTicketName(_id);
				}
				break;
			case GameConfig.PresentItemType.Gem_Limited:
				if (_id > 0)
				{
					return GetGemLimitedName(_id);
				}
				break;
			case GameConfig.PresentItemType.Chara:
				if (_id > 0)
				{
					return GetUnitNameLanguageData(_id);
				}
				break;
		}
		// Other types, and an id of 0, fall back to the type's generic name, for example type 5
		// gives "common_item_5".
		return GetLanguageData("common_item_" + _type);
	}

	// An item and its count, as the reward lists and the present box show it: "<name> x<num>".
	public string GetItemCountText(uint _type, uint _id, long _num)
	{
		// The text is the name, a space, the multiply text and then the count, with no space
		// between the last two.
		return GetItemLanguage(_type, _id) + " " + GetLanguageData(LanguageConfig.RewardFloorItem.Multiply) + _num;
	}

	// A present and its count: the unit, ticket or limited jewel it names, else its kind.
	public string GetPresentText(Net.BoxData _box)
	{
		// The first non-zero id wins: chara, then gacha ticket, then limited jewel, then the box's
		// own id.
		uint id = _box.chara_id != 0 ? _box.chara_id : _box.g_ticket_id != 0 ? _box.g_ticket_id : _box.jewel_limited_id != 0 ? _box.jewel_limited_id : _box.id;
		return GetItemCountText(_box.type, id, _box.num);
	}

	#endregion

	#region Time

	public bool IsOpenDateTime(DateTime op_date, DateTime ed_date)
	{
		return IsOpenDateTime(op_date, ed_date, TimeUtility.GetNow());
	}

	public bool IsOpenDateTime(DateTime op_date, DateTime ed_date, DateTime now)
	{
		// The window is half open: it is open from op_date itself and closed from ed_date on.
		return op_date <= now && now < ed_date;
	}

	// An end date this far ahead means "no end".
	public bool IsForeverTime(DateTime _date)
	{
		return _date.Year >= 2099;
	}

	// "2d 3h", "3h 20m", "5m" left until the date (language keys for the units).
	public string GetRemainTimeText(DateTime _endDate)
	{
		// The span is measured from TimeUtility.GetNow, so it follows the game's clock rather than
		// the device's.
		TimeSpan span = _endDate - TimeUtility.GetNow();
		if (span.TotalSeconds <= 0)
		{
			return GetLanguageData("system_remain_end");
		}
		// For example, 1 day 5 h 30 m gives the day text with 1 and 5, and the minutes are
		// dropped. 45 seconds reaches the minute text, and Math.Max shows it as 1.
		if (span.TotalDays >= 1)
		{
			return GetLanguageData("system_remain_day", span.Days, span.Hours);
		}
		if (span.TotalHours >= 1)
		{
			return GetLanguageData("system_remain_hour", span.Hours, span.Minutes);
		}
		return GetLanguageData("system_remain_minute", Math.Max(1, span.Minutes));
	}

	/// <summary>
	/// This gives the same text as GetRemainTimeText, as does GetPvPRemainTime below.
	/// </summary>
	public string GetRemainTime(DateTime _endDate)
	{
		return GetRemainTimeText(_endDate);
	}

	public string GetPvPRemainTime(DateTime _endDate)
	{
		return GetRemainTimeText(_endDate);
	}

	#endregion
}
