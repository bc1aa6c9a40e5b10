using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The shop side of the data hub: banners, gasha state, the special-attack (tokkou) bonuses, the
// present box caps, the shop and Nekobaa products, campaigns, achievements and the lottery.
public partial class ExternalData : SingleObject<ExternalData>
{
	#region Banners

	// Downloaded banner images: home/title/gasha banners by id, mission banners by name.
	public Utility.DeployBanner<uint> banners = new Utility.DeployBanner<uint>("Banner");
	public Utility.DeployBanner<string> eventMissionBanners = new Utility.DeployBanner<string>("EventMissionBanner");
	public Utility.DeployBanner<string> towerMissionBanners = new Utility.DeployBanner<string>("TowerMissionBanner");
	public Utility.DeployBanner<uint> nekoBaaLimitedBanners = new Utility.DeployBanner<uint>("NekoBaaLimitedBanner");

	public Net.BannerData GetBannerData(uint bannerId)
	{
		if (nm.startUpData == null || nm.startUpData.m_banner == null)
		{
			return null;
		}
		Net.BannerData data;
		if (nm.startUpData.m_banner.TryGetValue(bannerId.ToString(), out data))
		{
			return data;
		}
		return nm.startUpData.m_banner.Values.FirstOrDefault(b => b.banner_id == bannerId);
	}

	#endregion

	#region Tokkou (special-attack bonus)

	// An open bonus together with its master entry.
	public class ValidTokkouInfo
	{
		public SpecialAttackData sad;
		public TokkouCharaData open;
	}

	// The characters of a bonus with its end; the detail list shows one each.
	public class TokkouInfoWithDate
	{
		public Unit unit;
		public SpecialAttackInputParam param;
		public DateTime endDate;

		public class CharaIdSorter : IComparer<TokkouInfoWithDate>
		{
			public int Compare(TokkouInfoWithDate a, TokkouInfoWithDate b)
			{
				return b.unit.id.CompareTo(a.unit.id);
			}
		}
	}

	// One stage a bonus character helps in.
	public partial class TokkouStageInChara
	{
		public GameConfig.StageCategory stageCategory;
		public TokkouStageData tokkouStageData;
		public DateTime endDate;
		public SpecialAttackInputParam param;

		public TokkouStageInChara(GameConfig.StageCategory _category, TokkouStageData _stage, DateTime _endDate, SpecialAttackInputParam _param)
		{
			stageCategory = _category;
			tokkouStageData = _stage;
			endDate = _endDate;
			param = _param;
		}
	}

	ValidTokkouInfo cacheIsExistTokkou;
	Dictionary<uint, GashaEmissionTokkouInfo> TokkouListRareGasha = new Dictionary<uint, GashaEmissionTokkouInfo>();
	public List<TokkouCharaWithStage> tokkouStageInChara = new List<TokkouCharaWithStage>();
	public List<TokkouCharaWithStage> gashaTokkouCharas = new List<TokkouCharaWithStage>();

	// The bonuses whose period is open by special id; in battle, open when the battle started.
	Dictionary<int, TokkouCharaData> GetOpenTokkouInfo(bool isBattle = false)
	{
		DateTime now = isBattle && userInfo.specialAttackStartTime != default(DateTime) ? userInfo.specialAttackStartTime : TimeUtility.GetNow();
		Dictionary<int, TokkouCharaData> open = new Dictionary<int, TokkouCharaData>();
		foreach (TokkouCharaData data in schedule.tokkou)
		{
			if (!open.ContainsKey(data.special_id) && IsOpenDateTime(data.op_date, data.ed_date, now))
			{
				open.Add(data.special_id, data);
			}
		}
		return open;
	}

	// Open bonuses with a master entry whose target stage is open too.
	List<ValidTokkouInfo> GetValidTokkouInfo()
	{
		List<ValidTokkouInfo> valid = new List<ValidTokkouInfo>();
		foreach (KeyValuePair<int, TokkouCharaData> pair in GetOpenTokkouInfo())
		{
			SpecialAttackData sad = specialAttackDataList.Find(a => a.specialId == pair.Key);
			if (sad != null && IsTokkouStageOpen((GameConfig.StageCategory)sad.category, sad.targetId))
			{
				valid.Add(new ValidTokkouInfo { sad = sad, open = pair.Value });
			}
		}
		return valid;
	}

	// Story categories with target 0 hold on every stage; the league, arena and tower bonuses hold
	// for the season, arena or tower stage open now.
	bool IsTokkouStageOpen(GameConfig.StageCategory category, int targetId)
	{
		switch (category)
		{
			case GameConfig.StageCategory.Story:
			case GameConfig.StageCategory.StoryHard:
			case GameConfig.StageCategory.SideStory:
			case GameConfig.StageCategory.SideStoryHard:
				return targetId == 0 || IsOpenStage((uint)targetId);
			case GameConfig.StageCategory.Event:
			case GameConfig.StageCategory.Trial:
				return IsOpenStage((uint)targetId);
			case GameConfig.StageCategory.RTPvPChamp:
				return targetId != 0 && targetId == getOpenLeagueSeasonId;
			case GameConfig.StageCategory.Arena:
				return isExsistOpenPvP && targetId == getOpenPvPId;
			case GameConfig.StageCategory.SRoad:
				return isExistOpenTower && targetId == openTowerStageId;
		}
		return false;
	}

	TokkouStageData CreateTokkouStageData(GameConfig.StageCategory category, int targetId)
	{
		StageData stage = null;
		if (targetId != 0 && category != GameConfig.StageCategory.RTPvPChamp && category != GameConfig.StageCategory.Arena)
		{
			stage = GetStageData(category, targetId);
		}
		if (stage == null)
		{
			return new TokkouStageData(targetId, targetId, string.Empty, 0);
		}
		return new TokkouStageData(stage.id, stage.publicID, stage.langStageNameId, stage.imageId);
	}

	// Every character that helps in an open bonus stage (or only the given one), with its stages.
	public List<TokkouCharaWithStage> GetTokkouStageInChara(int? charaId = null)
	{
		List<TokkouCharaWithStage> charas = new List<TokkouCharaWithStage>();
		foreach (ValidTokkouInfo info in GetValidTokkouInfo())
		{
			GameConfig.StageCategory category = (GameConfig.StageCategory)info.sad.category;
			foreach (SpecialAttackInputParam param in info.sad.specialAttackInputParamList)
			{
				if (charaId.HasValue && param.charaId != charaId.Value)
				{
					continue;
				}
				Unit unit = GetUnit(param.charaId);
				if (unit == null)
				{
					continue;
				}
				TokkouStageInChara stage = new TokkouStageInChara(category, CreateTokkouStageData(category, info.sad.targetId), info.open.ed_date, param);
				bool[] validTokkou = param.GetValidTokkouType();
				TokkouCharaWithStage chara = charas.Find(c => c.unit.id == unit.id);
				if (chara == null)
				{
					charas.Add(new TokkouCharaWithStage(unit, new List<TokkouStageInChara> { stage }, validTokkou));
					continue;
				}
				chara.stages.Add(stage);
				for (int i = 0; i < chara.validTokkou.Length; i++)
				{
					chara.validTokkou[i] |= validTokkou[i];
				}
			}
		}
		foreach (TokkouCharaWithStage chara in charas)
		{
			chara.stages.Sort(new TokkouStageInChara.MissionSorter());
		}
		charas.Sort(new TokkouCharaWithStage.CharaIDSorter());
		return charas;
	}

	// correction is the bonus in percent the server added to baseValue.
	public void GetTokkouValue(float correction, uint baseValue, out uint sumValue, out float rate)
	{
		rate = Mathf.Max(0f, correction);
		sumValue = (uint)Math.Round(baseValue * (100.0 + rate) / 100.0);
	}

	public bool IsValidTokkouValue(float rate)
	{
		return rate > 0f;
	}

	#endregion

	#region Gasha

	Dictionary<string, Net.EventInfoData> gacha_addtion_event_info = new Dictionary<string, Net.EventInfoData>();
	int _gashaTartgetId;
	bool isViewGashaOtherDialog;
	public bool isOneTimeGasha;
	public bool isMultiGasha;
	public List<DropResultData> dropResultDataList = new List<DropResultData>();

	public Net.GashaRareData GetRareGashaData(uint gashaId)
	{
		Net.GashaRareData data;
		if (nm.startUpData == null || nm.startUpData.m_gasha_rare == null || !nm.startUpData.m_gasha_rare.TryGetValue(gashaId.ToString(), out data))
		{
			return null;
		}
		return data;
	}

	// A draw the server accepted uses up one of the gasha's free first draws.
	public void deletefirstFreeGashaCount(uint gashaId)
	{
		Net.GashaRareData data = GetRareGashaData(gashaId);
		if (data != null && data.first_free_flag != 0 && data.first_free_count > 0)
		{
			data.first_free_count--;
		}
	}

	// A daily free gasha (by the rare gasha it plays) is free once a day.
	public bool isPlayFreeGasha(int rareGashaId)
	{
		Net.GashaRareCounterEachData counter;
		if (userInfo.playerData == null || userInfo.playerData.u_gasha_rare_counter_each == null
			|| !userInfo.playerData.u_gasha_rare_counter_each.TryGetValue(rareGashaId.ToString(), out counter))
		{
			return true;
		}
		return counter.up_date.Date != TimeUtility.GetNow().Date;
	}

	// The drop-complete (luck) rewards of the last result.
	public List<Net.EventInfoData> currentDropCompleteRewards
	{
		get
		{
			if (nm.dropData == null || nm.dropData.drop_luck_event_info == null)
			{
				return new List<Net.EventInfoData>();
			}
			return nm.dropData.drop_luck_event_info.Values.ToList();
		}
	}

	#endregion

	#region Present box caps

	const long PresentPointCap = 99999999;

	bool isGetPresentFriendPoint(Net.BoxData box, uint friendPoint)
	{
		return (long)friendPoint + box.num <= getFriendPointLimit;
	}

	bool isGetPresentGashaTicket(Net.BoxData box, uint accepted)
	{
		return (long)GetGashaTicketPossess(box.g_ticket_id) + accepted + box.num <= getGashaTicketLimit;
	}

	bool isGetGem(Net.BoxData box, uint offered)
	{
		return (long)getPlayerConsumePointUnlimit((GameConfig.PresentItemType)box.type) + offered + box.num <= PresentPointCap;
	}

	bool isGetGemLimited(Net.BoxData box, uint offered)
	{
		return (long)getPlayerGemLimited(box.id) + offered + box.num <= PresentPointCap;
	}

	#endregion

	#region Shop

	// The store price with its currency ("¥120", "USD 0.99"); the store's own text when it gives no amount.
	public string getPurchaseItemPriceCurrencyCode(Prime31.IAPProduct product)
	{
		if (product == null)
		{
			return string.Empty;
		}
		if (product.priceAmountMicros <= 0)
		{
			return product.price ?? string.Empty;
		}
		string amount = (product.priceAmountMicros / 1000000m).ToString("#,0.##");
		if (!string.IsNullOrEmpty(product.currencySymbol))
		{
			return product.currencySymbol + amount;
		}
		return string.IsNullOrEmpty(product.currencyCode) ? amount : product.currencyCode + " " + amount;
	}

	public string getPurchaseItemAmountText(ushort num)
	{
		return string.Format("×{0:#,0}", num);
	}

	// How many more of a stock-limited Nekobaa product the player can still take.
	public int GetRemainNekobaaItem(InfiniteScrollNekobaaListItem.Product product)
	{
		int remain = product.stockNumber;
		Net.JewelShopUserData bought;
		if (userInfo.playerData != null && userInfo.playerData.u_jewel_shop != null
			&& userInfo.playerData.u_jewel_shop.TryGetValue(product.shopId.ToString(), out bought))
		{
			remain -= bought.get_count;
		}
		return Math.Max(0, remain);
	}

	#endregion

	#region Campaigns

	// A mission or growth campaign on the schedule: its kind, stage (0: all) and rate.
	[Serializable]
	public class CampaignData
	{
		public int type;
		public uint stageId;
		public DateTime op_date;
		public DateTime ed_date;
		public float value;
	}

	public Dictionary<GameConfig.MissionCampaignType, float> GetMissionCampaigns(uint stageId)
	{
		Dictionary<GameConfig.MissionCampaignType, float> campaigns = new Dictionary<GameConfig.MissionCampaignType, float>();
		foreach (CampaignData campaign in schedule.missionCampaigns)
		{
			if ((campaign.stageId == 0 || campaign.stageId == stageId) && IsOpenDateTime(campaign.op_date, campaign.ed_date))
			{
				GameConfig.MissionCampaignType type = (GameConfig.MissionCampaignType)campaign.type;
				float value;
				campaigns.TryGetValue(type, out value);
				campaigns[type] = value + campaign.value;
			}
		}
		return campaigns;
	}

	public Dictionary<GameConfig.GrowthCampaignType, float> GetGrowthCampaigns()
	{
		Dictionary<GameConfig.GrowthCampaignType, float> campaigns = new Dictionary<GameConfig.GrowthCampaignType, float>();
		foreach (CampaignData campaign in schedule.growthCampaigns)
		{
			if (IsOpenDateTime(campaign.op_date, campaign.ed_date))
			{
				GameConfig.GrowthCampaignType type = (GameConfig.GrowthCampaignType)campaign.type;
				float value;
				campaigns.TryGetValue(type, out value);
				campaigns[type] = value + campaign.value;
			}
		}
		return campaigns;
	}

	#endregion

	#region Sub missions

	// A sub mission's condition (master/submission.json): met while the battle's count of the
	// condition stays at most conditionValue (Continue 0: clear without continuing).
	[Serializable]
	public class SubMissionData
	{
		public uint id;
		public GameConfig.SubMissionConditionType conditionType;
		public int conditionValue;
	}

	public List<SubMissionData> subMissionDataList = new List<SubMissionData>();

	// What the battle of a mission did against its sub missions.
	public class SubMissionAchievementInfo
	{
		List<uint> subMissionIds;
		Dictionary<GameConfig.SubMissionConditionType, int> counts = new Dictionary<GameConfig.SubMissionConditionType, int>();

		public SubMissionAchievementInfo(List<uint> _subMissionIds)
		{
			subMissionIds = _subMissionIds == null ? new List<uint>() : new List<uint>(_subMissionIds);
		}

		public void Add(GameConfig.SubMissionConditionType type, int value)
		{
			int count;
			counts.TryGetValue(type, out count);
			counts[type] = count + value;
		}

		// The counts as a saved battle keeps them, by condition type.
		public void Record(int[] saved)
		{
			foreach (KeyValuePair<GameConfig.SubMissionConditionType, int> count in counts)
				saved[(int)count.Key] = count.Value;
		}

		public List<uint> GetAchievements(List<SubMissionData> masters)
		{
			List<uint> achieved = new List<uint>();
			foreach (uint id in subMissionIds)
			{
				SubMissionData master = masters.Find(m => m.id == id);
				int count = 0;
				if (master != null && master.conditionType != GameConfig.SubMissionConditionType.None)
				{
					counts.TryGetValue(master.conditionType, out count);
				}
				if (master == null || count <= master.conditionValue)
				{
					achieved.Add(id);
				}
			}
			return achieved;
		}
	}

	public SubMissionAchievementInfo subMissionAchievementInfo = new SubMissionAchievementInfo(null);

	public List<uint> getSubMissionAchievements
	{
		get { return subMissionAchievementInfo.GetAchievements(subMissionDataList); }
	}

	// After an event or trial battle, a stage with several missions returns to its mission list.
	public bool isExistStageMissionList
	{
		get
		{
			StageData stage = GetStageData(stageId);
			return stage != null && stage.missionList.Count > 1;
		}
	}

	#endregion

	#region Achievements

	// Net.AchievementData.status: 0 in progress, 1 achieved, 2 reward received.
	const byte AchievementAchieved = 1;
	const byte AchievementReceived = 2;

	// The rank ladder of a category: id and 1-based number of the current step (max = steps + 1
	// once all are received); state 1 in progress, 3 achieved with its reward to take, 2 all taken.
	public class AchievementProgress
	{
		public uint id;
		public int now;
		public int max;
		public int state;
		public bool isAllcomplete;
		public bool isGetReward;

		public bool isAllcompleteAndGetRewards
		{
			get { return isAllcomplete && isGetReward; }
		}
	}

	public int achieveCategory;
	public bool isDisableBeginnerAchievement;
	public List<ShinobiAchievementsAsset.CategoryData> achievementsCategoryDataList = new List<ShinobiAchievementsAsset.CategoryData>();
	readonly HashSet<string> announcedAchievements = new HashSet<string>();

	public List<Net.AchievementData> u_achievementList
	{
		get
		{
			if (userInfo.playerData == null || userInfo.playerData.u_achievement == null)
			{
				return new List<Net.AchievementData>();
			}
			return userInfo.playerData.u_achievement.Values.ToList();
		}
	}

	public void SetAchievementsMaster(ShinobiAchievementsAsset asset)
	{
		achievementsDataList = asset.achievements;
		achievementsCategoryDataList = asset.categories;
		// The home's badge counts by category, which the log-in's answer came without.
		nm.achievement_badge_count = CountNoReceiveAchievements();
	}

	// The achievements achieved and not yet taken, the beginner ladder's left out: the home's badge, counted as
	// UIManager.OpenRankAchievement counts it.
	public uint CountNoReceiveAchievements()
	{
		uint count = 0;
		foreach (Net.AchievementData data in u_achievementList)
		{
			ShinobiAchievementsAsset.AchievementsCategory? category = GetAchievementCategory(data.achievement_id);
			Net.AchievementKeyData key = new Net.AchievementKeyData(data.achievement_id, data.daily_date);
			if (category != null && category != ShinobiAchievementsAsset.AchievementsCategory.Tutorial
				&& IsCompleteAchievement(key) && !IsReceiveAchievement(key))
			{
				count++;
			}
		}
		return count;
	}

	public ShinobiAchievementsAsset.AchievementsCategory? GetAchievementCategory(uint achievementId)
	{
		ShinobiAchievementsData data = achievementsDataList.Find(d => d.id == achievementId);
		return data == null ? (ShinobiAchievementsAsset.AchievementsCategory?)null : (ShinobiAchievementsAsset.AchievementsCategory)data.category;
	}

	// The player's row of an achievement; daily ones are told apart by their day.
	Net.AchievementData FindUserAchievement(Net.AchievementKeyData key)
	{
		bool daily = GetAchievementCategory(key.achievement_id) == ShinobiAchievementsAsset.AchievementsCategory.Daily;
		return u_achievementList.Find(a => a.achievement_id == key.achievement_id && (!daily || a.daily_date == key.daily_date));
	}

	public bool IsCompleteAchievement(Net.AchievementKeyData key)
	{
		Net.AchievementData data = FindUserAchievement(key);
		return data != null && data.status >= AchievementAchieved;
	}

	public bool IsReceiveAchievement(Net.AchievementKeyData key)
	{
		Net.AchievementData data = FindUserAchievement(key);
		return data != null && data.status >= AchievementReceived;
	}

	public AchievementProgress getAchievementProgress(int category)
	{
		List<ShinobiAchievementsData> steps = achievementsDataList.Where(d => d.category == category).OrderBy(d => d.id).ToList();
		List<Net.AchievementData> user = u_achievementList;
		AchievementProgress progress = new AchievementProgress { now = steps.Count + 1, max = steps.Count + 1, state = 2, isAllcomplete = true, isGetReward = true };
		int current = -1;
		for (int i = 0; i < steps.Count; i++)
		{
			Net.AchievementData data = user.Find(a => a.achievement_id == steps[i].id);
			byte status = data == null ? (byte)0 : data.status;
			if (status < AchievementAchieved)
			{
				progress.isAllcomplete = false;
			}
			if (status < AchievementReceived)
			{
				progress.isGetReward = false;
				if (current < 0)
				{
					current = i;
					progress.state = status >= AchievementAchieved ? 3 : 1;
				}
			}
		}
		if (current >= 0)
		{
			progress.now = current + 1;
			progress.id = (uint)steps[current].id;
		}
		else if (steps.Count > 0)
		{
			progress.id = (uint)steps[steps.Count - 1].id;
		}
		return progress;
	}

	public bool isCompleteBeginnerAchievement
	{
		get { return getAchievementProgress((int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial).isAllcomplete; }
	}

	public string GetAchievementDescriptionId(int category)
	{
		ShinobiAchievementsAsset.CategoryData data = achievementsCategoryDataList.Find(c => c.category == category);
		return data == null ? string.Empty : data.startDescriptionTextId;
	}

	// The get request's keys: category -> one key per achievement (and day).
	public Dictionary<string, Dictionary<string, Net.AchievementKeyData>> ConvertAchievementKeyListToDictionary(List<Net.AchievementKeyData> list)
	{
		Dictionary<string, Dictionary<string, Net.AchievementKeyData>> keys = new Dictionary<string, Dictionary<string, Net.AchievementKeyData>>();
		foreach (Net.AchievementKeyData key in list)
		{
			ShinobiAchievementsAsset.AchievementsCategory? category = GetAchievementCategory(key.achievement_id);
			string categoryKey = (category.HasValue ? (int)category.Value : 0).ToString();
			Dictionary<string, Net.AchievementKeyData> inner;
			if (!keys.TryGetValue(categoryKey, out inner))
			{
				keys[categoryKey] = inner = new Dictionary<string, Net.AchievementKeyData>();
			}
			inner[key.achievement_id + "_" + key.daily_date] = key;
		}
		return keys;
	}

	// Takes the reward of an achieved achievement; callback runs once the server gave it.
	public void GetClearAchievementReward(uint achievementId, Action callback)
	{
		Net.AchievementData data = u_achievementList.Find(a => a.achievement_id == achievementId);
		Net.AchievementKeyData key = new Net.AchievementKeyData(achievementId, data == null ? string.Empty : data.daily_date);
		nm.AchievementGet(ConvertAchievementKeyListToDictionary(new List<Net.AchievementKeyData> { key }), res =>
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code) && callback != null)
			{
				callback();
			}
		});
	}

	// Queues the "achieved" banner of each achievement reached but not taken, once per run.
	public void CreateNoReceiveAchievementList()
	{
		List<Net.AchievementKeyData> list = new List<Net.AchievementKeyData>();
		foreach (Net.AchievementData data in u_achievementList)
		{
			// A daily one is told of on its own day only (yesterday's can no longer be taken).
			bool stale = GetAchievementCategory(data.achievement_id) == ShinobiAchievementsAsset.AchievementsCategory.Daily
				&& data.daily_date != TimeUtility.GetNow().ToString("yyyy-MM-dd");
			if (data.status == AchievementAchieved && !stale && announcedAchievements.Add(data.achievement_id + "_" + data.daily_date))
			{
				list.Add(new Net.AchievementKeyData(data.achievement_id, data.daily_date));
			}
		}
		if (list.Count > 0 && SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.tpm != null)
		{
			SingleObject<TutorialManager>.instance.tpm.AddAchievementTelop(list);
		}
	}

	// Limited-period achievements whose reward gives the item.
	IEnumerable<ShinobiAchievementsData> LimitedRewardAchievements(GameConfig.PresentItemType type, uint id)
	{
		return achievementsDataList.Where(d => d.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Limited && d.rewardData != null && d.rewardData.Has(type, id));
	}

	Net.AchievementOpenData GetAchievementOpenData(long achievementId)
	{
		if (nm.startUpData == null || nm.startUpData.m_achievement_open == null)
		{
			return null;
		}
		return nm.startUpData.m_achievement_open.Values.FirstOrDefault(o => o.achievement_id == achievementId);
	}

	bool IsExistTargetLimitedReward(GameConfig.PresentItemType type, uint id)
	{
		return LimitedRewardAchievements(type, id).Any(d =>
		{
			Net.AchievementOpenData open = GetAchievementOpenData(d.id);
			return open != null && IsOpenDateTime(open.op_date, open.ed_date);
		});
	}

	// Over its period but achieved and not taken yet.
	bool IsExistExpiredReceivableLimitedReward(GameConfig.PresentItemType type, uint id)
	{
		return LimitedRewardAchievements(type, id).Any(d =>
		{
			Net.AchievementOpenData open = GetAchievementOpenData(d.id);
			Net.AchievementData data = u_achievementList.Find(a => a.achievement_id == d.id);
			return open != null && TimeUtility.GetNow() >= open.ed_date && data != null && data.status == AchievementAchieved;
		});
	}

	#endregion

	#region Lottery

	// A lottery the player won, as the server reports it; shown once, then confirmed.
	[Serializable]
	public class LotteryWinData
	{
		public uint lottery_id;
		public string message_lang_id = string.Empty;
	}

	public LotteryWinData lotteryWinData
	{
		get { return userInfo.playerData == null ? null : userInfo.playerData.u_lottery_win; }
	}

	public uint getLotteryId
	{
		get { return lotteryWinData == null ? 0 : lotteryWinData.lottery_id; }
	}

	public void ResetPlayerLotteryWinData()
	{
		userInfo.playerData.u_lottery_win = null;
	}

	// The tickets the player holds for a lottery.
	public uint GetLotteryTicketNum(uint lotteryId)
	{
		Net.LotteryData tickets;
		return userInfo.playerData == null || userInfo.playerData.u_lottery == null || !userInfo.playerData.u_lottery.TryGetValue(lotteryId.ToString(), out tickets) ? 0 : tickets.num;
	}

	public string GetLotteryWinMessage()
	{
		if (lotteryWinData == null || lotteryWinData.lottery_id == 0)
		{
			return string.Empty;
		}
		return GetLanguageData(lotteryWinData.message_lang_id, GetLotteryTicketName(lotteryWinData.lottery_id));
	}

	public string GetLotteryTicketName(uint lotteryId)
	{
		return GetLanguageData(LanguageConfig.ExternalDataLanguage.Lottery_Ticket);
	}

	#endregion
}
