/*
 * Each list holds the words that ABRManager looks for, case ignored, in a bundle list path to
 * decide which ExternalData setter gets the file. Every list has one word, a folder plus the start
 * of a file name. The texturelist and filelist words are used through ABRManager's texture and
 * sprite maps, and the others are used directly by its rule chain.
 */
using System.Collections.Generic;

namespace AssetBundleResource
{
	// The words that pick each master-data bundle out of the asset bundle list by its path.
	public static class ABRParams
	{
		/// <summary>
		/// The folder prefix keeps this word from matching "unitdata/enemyunitlist.", and the
		/// trailing dot means the name must end right there, so a longer name such as
		/// "unitlisttype" does not match.
		/// </summary>
		public static readonly List<string> unitListBinParams = new List<string> { "unitdata/unitlist." };
		public static readonly List<string> enemyUnitListBinParams = new List<string> { "unitdata/enemyunitlist." };
		/// <summary>
		/// "skilldata/skilllist." is not a substring of "skilldata/passiveskilllist." or
		/// "skilldata/connectskilllist.", so each skill list reaches only its own setter.
		/// </summary>
		public static readonly List<string> skillListBinParams = new List<string> { "skilldata/skilllist." };
		public static readonly List<string> passiveSkillListBinParams = new List<string> { "skilldata/passiveskilllist." };
		public static readonly List<string> buddySkillListBinParams = new List<string> { "skilldata/buddyskilllist." };
		public static readonly List<string> fieldSkillListBinParams = new List<string> { "skilldata/fieldskilllist." };
		public static readonly List<string> abilitySkillListBinParams = new List<string> { "skilldata/abilitylist." };
		public static readonly List<string> unitLeagueListBinParams = new List<string> { "unitdata/unitleaguelist." };
		public static readonly List<string> unitTypeListBinParams = new List<string> { "unitdata/unittypelist." };
		public static readonly List<string> connectSkillBinParams = new List<string> { "skilldata/connectskilllist." };
		public static readonly List<string> bossListParams = new List<string> { "bossbattle/bosslist." };
		public static readonly List<string> circleDataBinParams = new List<string> { "circledata/circledata." };
		/// <summary>
		/// The texturelist words from here on map to texture list types through ABRManager's
		/// texture list map.
		/// </summary>
		public static readonly List<string> storyBgListParams = new List<string> { "texturelist/storybg." };
		public static readonly List<string> storyCharaListParams = new List<string> { "texturelist/storychara." };
		public static readonly List<string> storyPictureListParams = new List<string> { "texturelist/storypicture." };
		public static readonly List<string> cardImageListParams = new List<string> { "texturelist/card." };
		public static readonly List<string> gashaCharaBgImageListParams = new List<string> { "texturelist/unitgashabg." };
		public static readonly List<string> iconImageListParams = new List<string> { "texturelist/icon." };
		public static readonly List<string> thumbnailImageListParams = new List<string> { "texturelist/thumbnail." };
		public static readonly List<string> mapObjListParams = new List<string> { "texturelist/mapobj." };
		public static readonly List<string> stageBannerStoryListParams = new List<string> { "texturelist/stagebannerstory." };
		public static readonly List<string> stageBannerEventListParams = new List<string> { "texturelist/stagebannerevent." };
		public static readonly List<string> gimmickSymbolImageListParams = new List<string> { "texturelist/gimmicksymbol." };
		public static readonly List<string> achievementTextureListParams = new List<string> { "texturelist/achievementstextures." };
		public static readonly List<string> stageBannerGaidenImageListParams = new List<string> { "texturelist/stagebannergaiden." };
		public static readonly List<string> achievementsCharaIconListParams = new List<string> { "texturelist/achievementscharaicons." };
		public static readonly List<string> homeHelpTextureDataListParams = new List<string> { "texturelist/homehelp." };
		public static readonly List<string> descriptionTextureListParams = new List<string> { "texturelist/description." };
		/// <summary>
		/// This story list has its own setter and is not one of the texture lists.
		/// </summary>
		public static readonly List<string> storyTextureDataListBinParams = new List<string> { "storydata/storytexturelist." };
		/// <summary>
		/// The filelist words map to sprite text types through ABRManager's sprite list map.
		/// </summary>
		public static readonly List<string> fileListUnitSpriteParams = new List<string> { "filelist/unitsprite." };
		public static readonly List<string> fileListUnitAnimationParams = new List<string> { "filelist/unitanimation." };
		public static readonly List<string> fileListUnitTexturesParams = new List<string> { "filelist/unittextures." };
		public static readonly List<string> fileListEffectParams = new List<string> { "filelist/effect." };
		public static readonly List<string> fileListCutinParams = new List<string> { "filelist/cutin." };
		public static readonly List<string> fileListBgParams = new List<string> { "filelist/bg." };
		public static readonly List<string> fileListGimmickParams = new List<string> { "filelist/gimmick." };
		public static readonly List<string> aiDataBinParams = new List<string> { "aidata/aidata." };
		public static readonly List<string> stageDataBinParams = new List<string> { "stagedata/stagedata." };
		public static readonly List<string> missionDataListBinParams = new List<string> { "missiondata/missiondatalist." };
		public static readonly List<string> gimmickDataBinParams = new List<string> { "gimmickdata/gimmickdata." };
		public static readonly List<string> unitDropMissionListBinParams = new List<string> { "missiondata/unitdropmissionlist." };
		public static readonly List<string> mapGimmickListBinParams = new List<string> { "mapdata/mapgimmicklist." };
		public static readonly List<string> missionRewardDataParams = new List<string> { "missiondata/missionreward." };
		public static readonly List<string> pvpListParams = new List<string> { "pvpdata/pvplist." };
		/// <summary>
		/// There is no trailing dot, so this matches every language file; ABRManager appends the
		/// current language and a dot to this word to tell the current language's file apart.
		/// </summary>
		public static readonly List<string> languageParams = new List<string> { "language/language_" };
		/// <summary>
		/// Any path holding "master/" matches, so ABRManager tries this rule only after every more
		/// specific word.
		/// </summary>
		public static readonly List<string> masterParams = new List<string> { "master/" };
	}
}
