using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed game settings: kinds used across the game (nested enums, stored as numbers in the
/// server's data) and the tables of sprite names and campaign label styles.
/// </summary>
public class GameConfig
{
	// Also the stage's category number in the stage data (stageTypeIndex).
	public enum StageCategory
	{
		Story = 0,
		Event = 1,
		StoryHard = 2,
		SRoad = 3,
		Trial = 4,
		Arena = 5,
		League = 6,
		SideStory = 7,
		SideStoryHard = 8,
		RTPvPChamp = 9,
	}

	public enum StageCategoryTag
	{
		None = 0,
		PICKUP = 1,
	}

	public enum MissionCategory
	{
		Story = 0,
		Event = 1,
	}

	public enum BattleMode
	{
		Normal = 0,
		Multi = 1,
		PvP = 2,
		Tower = 3,
		League = 4,
	}

	public enum StoryMode
	{
		Prologue = 0,
		Epilogue = 1,
	}

	public enum SubMissionConditionType
	{
		None = 0,
		Continue = 1,
	}

	// banner_division of m_banner (home banners are division 2: BannerDownloader.GetAllHomeBannerCount).
	public enum BannerType
	{
		Title = 0,
		HomeBg = 1,
		Home = 2,
		EventMission = 3,
		TowerMission = 4,
		GashaBanner = 5,
		GashaTopBanner = 6,
		NekoBaaLimited = 7,
		League = 8,
		RtPvPChamp = 9,
	}

	// The item kinds of presents, rewards and shop prices: the type of a package or present entry
	// (a unit is 1, as the present and point-shop lists read it; 1, 2 and 6 to 9 as Net.ItemStatusType).
	public enum PresentItemType
	{
		None = 0,
		Charactor = 1,
		Chara = Charactor,
		Jewel = 2,
		Gem = 3,
		Gem_Rare = 4,
		Gem_Special = 5,
		Coin = 6,
		FriendPoint = 7,
		GashaTicket = 8,
		Gem_Limited = 9,
		LotteryTicket = 10,
		Gem_initial = 11,
	}

	public enum RareType
	{
		NORMAL = 0,
	}

	// The shop_type of a point-shop product (UIManager opens the shop of kind 1, 2 or 3).
	public enum JewelShopType
	{
		Nekobaa = 1,
		Trial = 2,
		League = 3,
		Limited = 4,
	}

	public enum LeagueResultType
	{
		Lose = 0,
		Win = 1,
		Draw = 2,
	}

	// NGUI layers.
	public enum ObjectLayer
	{
		Default = 0,
		AppMainLayer = 8,
	}

	public enum HomeReelButtonTypes
	{
		None = 0,
		PvP = 1,
		SRoad = 2,
		League = 3,
	}

	public enum MT_ConnectSkillStateType
	{
		Range = 1,
		Attribte = 2,
		Affiliation = 3,
	}

	public enum MT_ConnectSkillLimitedType
	{
		match = 1,
		either = 2,
		OtherThan = 3,
	}

	public enum MissionCampaignType
	{
		Mission = 1,
		TrialCoinCampaign = 2,
	}

	public enum PvPCampaignType
	{
		GetPointCampaign = 1,
	}

	public enum RtPvP2CampaignType
	{
		GetPointCampaign = 1,
	}

	public enum GrowthCampaignType
	{
		ExpCampaign = 1,
	}

	public enum jewelCampaignType
	{
		Rookie,
		Campaign,
		Sale,
	}

	public enum nekobaaCampaignType
	{
		Sale,
	}

	public enum limitedNekobaaCampaignType
	{
		Sale,
	}

	public const int UNIT_ATTRIBUTE_MAX = 5;
	public const string RareIconNameEnable = "icon_rare_on";
	public const string RareIconNameDisable = "icon_rare_off";
	public const string RareIconNameBlazing = "icon_rare_blazing";

	public static readonly CampaignItemBase.Gradation RookieProductLimitedColor = new CampaignItemBase.Gradation(new Color(1f, 1f, 1f), new Color(1f, 0.85f, 0.3f));
	public static readonly CampaignItemBase.Gradation RookieProductLimitedColor_Last = new CampaignItemBase.Gradation(new Color(1f, 0.9f, 0.9f), new Color(1f, 0.2f, 0.2f));

	// Luck value at which a unit of each rarity counts as "luck max".
	public static readonly int[] rareLuckValues = { 0, 10, 20, 30, 50, 70, 99, 99 };

	public static readonly List<int> TutorialMissionIds = new List<int> { 1, 2, 3 };

	// Language keys of the download screen tips.
	public static readonly List<string> downLoadTipsTitleList = new List<string> { "download_tips_title_0", "download_tips_title_1", "download_tips_title_2" };
	public static readonly List<string> downLoadTipsTextList = new List<string> { "download_tips_text_0", "download_tips_text_1", "download_tips_text_2" };

	public static readonly string[] mainAttrIconLargeNameList = { "icon_attr_none_l", "icon_attr_fire_l", "icon_attr_water_l", "icon_attr_wind_l", "icon_attr_light_l", "icon_attr_dark_l" };

	public static readonly Dictionary<PresentItemType, string> itemValueIconNameList = new Dictionary<PresentItemType, string>
	{
		{ PresentItemType.Coin, "icon_coin" },
		{ PresentItemType.Jewel, "icon_jewel" },
		{ PresentItemType.FriendPoint, "icon_friendpoint" },
		{ PresentItemType.Charactor, "icon_chara" },
		{ PresentItemType.Gem, "icon_gem" },
		{ PresentItemType.Gem_Rare, "icon_gem_rare" },
		{ PresentItemType.Gem_Special, "icon_gem_special" },
		{ PresentItemType.Gem_Limited, "icon_gem_limited" },
		{ PresentItemType.GashaTicket, "icon_gashaticket" },
		{ PresentItemType.LotteryTicket, "icon_lotteryticket" },
		{ PresentItemType.Gem_initial, "icon_gem" },
	};

	// Language keys of league ranking frame names, by frame id.
	public static readonly Dictionary<uint, string> leagueRankingFrameNameList = new Dictionary<uint, string>
	{
		{ 0u, "league_frame_name_0" },
		{ 1u, "league_frame_name_1" },
		{ 2u, "league_frame_name_2" },
		{ 3u, "league_frame_name_3" },
	};

	private static CampaignItemBase.UIInfoBase Campaign(string text, Color color)
	{
		return new CampaignItemBase.UIInfoBase(color, text, 22, UILabel.LanguageFontType.Normal, FontStyle.Bold);
	}

	// Campaign badges: language key (formatted with the campaign's value) and style.
	public static readonly Dictionary<MissionCampaignType, CampaignItemBase.UIInfoBase> missionCampaignUIList = new Dictionary<MissionCampaignType, CampaignItemBase.UIInfoBase>
	{
		{ MissionCampaignType.Mission, Campaign("campaign_mission", Color.yellow) },
		{ MissionCampaignType.TrialCoinCampaign, Campaign("campaign_trial_coin", Color.yellow) },
	};
	public static readonly Dictionary<PvPCampaignType, CampaignItemBase.UIInfoBase> pvpCampaignUIList = new Dictionary<PvPCampaignType, CampaignItemBase.UIInfoBase>
	{
		{ PvPCampaignType.GetPointCampaign, Campaign("campaign_pvp_point", Color.yellow) },
	};
	public static readonly Dictionary<RtPvP2CampaignType, CampaignItemBase.UIInfoBase> rtpvpCampaignUIList = new Dictionary<RtPvP2CampaignType, CampaignItemBase.UIInfoBase>
	{
		{ RtPvP2CampaignType.GetPointCampaign, Campaign("campaign_league_point", Color.yellow) },
	};
	public static readonly Dictionary<GrowthCampaignType, CampaignItemBase.UIInfoBase> growthCampaignUIList = new Dictionary<GrowthCampaignType, CampaignItemBase.UIInfoBase>
	{
		{ GrowthCampaignType.ExpCampaign, Campaign("campaign_growth_exp", Color.yellow) },
	};
	public static readonly Dictionary<jewelCampaignType, CampaignItemBase.UIInfoBase> jewelCampaignUIList = new Dictionary<jewelCampaignType, CampaignItemBase.UIInfoBase>
	{
		{ jewelCampaignType.Rookie, new CampaignItemBase.UIInfoBase(Color.white, "campaign_jewel_rookie", 22, UILabel.LanguageFontType.Normal, FontStyle.Bold, RookieProductLimitedColor, RookieProductLimitedColor_Last) },
		{ jewelCampaignType.Campaign, Campaign("campaign_jewel", Color.yellow) },
		{ jewelCampaignType.Sale, Campaign("campaign_jewel_sale", Color.yellow) },
	};
	public static readonly Dictionary<nekobaaCampaignType, CampaignItemBase.UIInfoBase> nekobaaCampaignUIList = new Dictionary<nekobaaCampaignType, CampaignItemBase.UIInfoBase>
	{
		{ nekobaaCampaignType.Sale, Campaign("campaign_nekobaa_sale", Color.yellow) },
	};
	public static readonly Dictionary<limitedNekobaaCampaignType, CampaignItemBase.UIInfoBase> limitedNekobaaCampaignUIList = new Dictionary<limitedNekobaaCampaignType, CampaignItemBase.UIInfoBase>
	{
		{ limitedNekobaaCampaignType.Sale, Campaign("campaign_limited_nekobaa_sale", Color.yellow) },
	};

	// Sprite of an item kind; limited gems have one sprite per gem id.
	public static string GetPresentItemIconName(PresentItemType type, uint id = 0u)
	{
		string name;
		if (!itemValueIconNameList.TryGetValue(type, out name))
		{
			return string.Empty;
		}
		return type == PresentItemType.Gem_Limited && id > 0u ? name + "_" + id : name;
	}

	public static string GetPresentItemIconName(int type, uint id)
	{
		return GetPresentItemIconName((PresentItemType)type, id);
	}

	// Sprite of a shop currency (the points spent in a shop).
	public static string GetPointItemIconName(PresentItemType type, uint id)
	{
		return GetPresentItemIconName(type, id);
	}

	public static void CustomPointItemIcon(UISprite sprite, PresentItemType type, string spriteName)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
	}
}
