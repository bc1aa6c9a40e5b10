/*
 * Renders one entry in a list of stages that carry tokkou bonuses. SetItem branches on the stage's
 * GameConfig.StageCategory. Event and Trial use the event banner layout; the four story categories
 * use the story layout for a single stage, or the other layout when the data selects all stages;
 * RTPvPChamp, SRoad and Arena use the other layout. Every layout path then sets the sub-category
 * label and the background tint. Afterwards the tokkou icon is set, and the validity label shows
 * the remaining time or is hidden when the end date counts as forever.
 */
using System;
using UnityEngine;

public class TCharaStageListItem : LanguageUtil
{
	public UILabel validDate;

	public BannerStageBase storyBanner;

	public StageBannerLoader storyBannerLoader;

	public BannerEventStageBase eventBanner;

	public TokkouIconCreater tokkouIconCreater;

	public GameObject storyItem;

	public GameObject eventItem;

	public GameObject otherItem;

	public UILabel stageId;

	public UILabel stageName;

	public UILabel subCategory;

	public UISprite bgImg;

	public BannerTokkoTextureLoader bannerTokkoTextureLoader;

	private const int OtherBannerDepth = 100;

	/// <summary>
	/// Drives the sub-category label. Each All variant shares its label with the matching
	/// single-stage category.
	/// </summary>
	public enum TokkouStageCategory
	{
		None,
		Extras,
		LimitedTimes,
		Event,
		Boos,
		Trial,
		Growth,
		Awake,
		GetCoin,
		Arena,
		RTPvPChamp,
		SRoad,
		StoryNormal,
		StoryNormalAll,
		StoryHard,
		StoryHardAll,
		SideStoryNormal,
		SideStoryNormalAll,
		SideStoryHard,
		SideStoryHardAll
	}

	/// <summary>
	/// Selects which one of storyItem, eventItem and otherItem is active.
	/// </summary>
	private enum ItemType
	{
		Story,
		Event,
		Other
	}

	public void Awake()
	{
		// The icon is created here, before SetItem calls SetIcon on it.
		tokkouIconCreater.CreateIcon();
	}

	public void SetItem(InfScrlTCharaStageListItem.TCharaStageListItemData dataBase)
	{
		if (dataBase == null)
		{
			// Null data leaves the item unchanged.
			return;
		}
		// For categories with no case, no layout, label or tint is changed here; only the icon and
		// the date below are updated.
		switch (dataBase.tokkouStage.stageCategory)
		{
		case GameConfig.StageCategory.Event:
			SetItemInfoEvent(dataBase, dataBase.tokkouStage.stageCategory);
			break;
		case GameConfig.StageCategory.Trial:
			SetItemInfoEvent(dataBase, dataBase.tokkouStage.stageCategory);
			break;
		case GameConfig.StageCategory.Story:
			SetStoryItemInfoAllOrOne(TokkouStageCategory.StoryNormalAll, TokkouStageCategory.StoryNormal, dataBase);
			break;
		case GameConfig.StageCategory.StoryHard:
			SetStoryItemInfoAllOrOne(TokkouStageCategory.StoryHardAll, TokkouStageCategory.StoryHard, dataBase);
			break;
		case GameConfig.StageCategory.SideStory:
			SetStoryItemInfoAllOrOne(TokkouStageCategory.SideStoryNormalAll, TokkouStageCategory.SideStoryNormal, dataBase);
			break;
		case GameConfig.StageCategory.SideStoryHard:
			SetStoryItemInfoAllOrOne(TokkouStageCategory.SideStoryHardAll, TokkouStageCategory.SideStoryHard, dataBase);
			break;
		case GameConfig.StageCategory.RTPvPChamp:
			SetItemInfoOther(TokkouStageCategory.RTPvPChamp, dataBase);
			break;
		case GameConfig.StageCategory.SRoad:
			SetItemInfoOther(TokkouStageCategory.SRoad, dataBase);
			break;
		case GameConfig.StageCategory.Arena:
			SetItemInfoOther(TokkouStageCategory.Arena, dataBase);
			break;
		}
		tokkouIconCreater.SetIcon(dataBase.tokkouStage.param.GetValidTokkouType());
		DateTime endDate = dataBase.tokkouStage.endDate;
		if (ed.IsForeverTime(endDate))
		{
			// A forever end date hides the label and skips the time text.
			validDate.gameObject.SetActive(value: false);
			return;
		}
		validDate.gameObject.SetActive(value: true);
		// endDate is replaced by the result of CalcTimeDifference, and its fields are passed to
		// GetLimitTokkouTime.
		endDate = TimeUtility.CalcTimeDifference(endDate);
		validDate.text = ed.GetLimitTokkouTime(endDate.Year, endDate.Month, endDate.Day, endDate.Hour, endDate.Minute, endDate.Second);
	}

	private void SetItem(ItemType itemType)
	{
		// Exactly one of the three objects ends up active.
		storyItem.gameObject.SetActive(itemType == ItemType.Story);
		eventItem.gameObject.SetActive(itemType == ItemType.Event);
		otherItem.gameObject.SetActive(itemType == ItemType.Other);
	}

	private void SetStageSubCategory(TokkouStageCategory subStageCategry)
	{
		// Event and Boos share one label. None, and any category without a case, clears the text.
		switch (subStageCategry)
		{
		case TokkouStageCategory.Growth:
			subCategory.text = ed.GetLanguageData("common_name_791");
			break;
		case TokkouStageCategory.Awake:
			subCategory.text = ed.GetLanguageData("common_name_792");
			break;
		case TokkouStageCategory.GetCoin:
			subCategory.text = ed.GetLanguageData("common_name_790");
			break;
		case TokkouStageCategory.Event:
		case TokkouStageCategory.Boos:
			subCategory.text = ed.GetLanguageData("common_name_49");
			break;
		case TokkouStageCategory.Extras:
			subCategory.text = ed.GetLanguageData("common_name_793");
			break;
		case TokkouStageCategory.Trial:
			subCategory.text = ed.GetLanguageData("common_name_795");
			break;
		case TokkouStageCategory.StoryNormal:
		case TokkouStageCategory.StoryNormalAll:
			subCategory.text = ed.GetLanguageData("common_name_786");
			break;
		case TokkouStageCategory.StoryHard:
		case TokkouStageCategory.StoryHardAll:
			subCategory.text = ed.GetLanguageData("common_name_787");
			break;
		case TokkouStageCategory.SideStoryNormal:
		case TokkouStageCategory.SideStoryNormalAll:
			subCategory.text = ed.GetLanguageData("common_name_788");
			break;
		case TokkouStageCategory.SideStoryHard:
		case TokkouStageCategory.SideStoryHardAll:
			subCategory.text = ed.GetLanguageData("common_name_789");
			break;
		case TokkouStageCategory.LimitedTimes:
			subCategory.text = ed.GetLanguageData("common_name_794");
			break;
		case TokkouStageCategory.RTPvPChamp:
			subCategory.text = ed.GetLanguageData("common_name_633");
			break;
		case TokkouStageCategory.Arena:
			subCategory.text = ed.GetLanguageData("common_name_55");
			break;
		case TokkouStageCategory.SRoad:
			subCategory.text = ed.GetLanguageData("common_name_561");
			break;
		default:
			subCategory.text = string.Empty;
			break;
		}
	}

	private void SetBannerBGImgColor(GameConfig.StageCategory stageCategory)
	{
		// Categories without a case keep the current tint.
		switch (stageCategory)
		{
		case GameConfig.StageCategory.Story:
		case GameConfig.StageCategory.StoryHard:
			bgImg.color = new Color32(65, 112, 65, byte.MaxValue);
			break;
		case GameConfig.StageCategory.SideStory:
		case GameConfig.StageCategory.SideStoryHard:
			bgImg.color = new Color32(53, 44, 139, byte.MaxValue);
			break;
		case GameConfig.StageCategory.Event:
			bgImg.color = new Color32(207, 167, 9, byte.MaxValue);
			break;
		case GameConfig.StageCategory.Trial:
			bgImg.color = new Color32(29, 140, 156, byte.MaxValue);
			break;
		case GameConfig.StageCategory.Arena:
			bgImg.color = new Color32(104, 65, 112, byte.MaxValue);
			break;
		case GameConfig.StageCategory.SRoad:
			bgImg.color = new Color32(192, 68, 0, byte.MaxValue);
			break;
		case GameConfig.StageCategory.RTPvPChamp:
			bgImg.color = new Color32(192, 0, 0, byte.MaxValue);
			break;
		}
	}

	private void SetItemInfoStory(InfScrlTCharaStageListItem.TCharaStageListItemData itemData, TokkouStageCategory subStageCategory, GameConfig.StageCategory stageCategory)
	{
		SetItem(ItemType.Story);
		ExternalData.TokkouStageData tokkouStageData = itemData.tokkouStage.tokkouStageData;
		// Each optional reference is checked for null, so a prefab without a given part still
		// works.
		if (stageId != null)
		{
			// For example, a publicId of 7 is shown as "STAGE 07".
			stageId.text = string.Format("STAGE {0:D2}", tokkouStageData.publicId);
		}
		if (stageName != null)
		{
			stageName.text = ed.GetLanguageData(tokkouStageData.stageName);
		}
		if (storyBanner != null)
		{
			(storyBanner as TCharaStageBanner).Initialize((uint)tokkouStageData.imageId);
		}
		if (storyBannerLoader != null)
		{
			// The loader is always given StageCategory.Story, whatever the actual story category
			// is.
			storyBannerLoader.LoadIconTexture(GameConfig.StageCategory.Story, tokkouStageData.imageId);
		}
		SetStageSubCategory(subStageCategory);
		SetBannerBGImgColor(stageCategory);
	}

	private void SetItemInfoEvent(InfScrlTCharaStageListItem.TCharaStageListItemData itemData, GameConfig.StageCategory stageCategory)
	{
		ExternalData.TokkouStageData tokkouStageData = itemData.tokkouStage.tokkouStageData;
		SetItem(ItemType.Event);
		eventBanner.InitializeBanner(tokkouStageData.id);
		// The sub-category comes from the stage itself, not from a fixed value.
		SetStageSubCategory(itemData.tokkouStage.GetTokkouStageCategory());
		SetBannerBGImgColor(stageCategory);
	}

	private void SetItemInfoOther(TokkouStageCategory subStageCategory, InfScrlTCharaStageListItem.TCharaStageListItemData dataBase)
	{
		SetItem(ItemType.Other);
		// RTPvPChamp loads its texture by stage id; every other category loads by stage category
		// with depth 100. For the story All variants, that category is the story category.
		if (subStageCategory != TokkouStageCategory.RTPvPChamp)
		{
			bannerTokkoTextureLoader.Initialize(dataBase.tokkouStage.stageCategory, 100);
		}
		else
		{
			bannerTokkoTextureLoader.InitializeLeague(dataBase.tokkouStage.tokkouStageData.id, 100);
		}
		SetStageSubCategory(subStageCategory);
		SetBannerBGImgColor(dataBase.tokkouStage.stageCategory);
	}

	private void SetStoryItemInfoAllOrOne(TokkouStageCategory allStoryCategory, TokkouStageCategory oneStoryCategory, InfScrlTCharaStageListItem.TCharaStageListItemData dataBase)
	{
		// A stage that selects all stages gets the other layout with the All sub-category; a
		// single stage gets the story layout.
		if (dataBase.tokkouStage.tokkouStageData.IsSelectAllStage())
		{
			SetItemInfoOther(allStoryCategory, dataBase);
		}
		else
		{
			SetItemInfoStory(dataBase, oneStoryCategory, dataBase.tokkouStage.stageCategory);
		}
	}
}
