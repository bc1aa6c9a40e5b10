// The table of scenes and prefab data (stands in for Unity's scene and prefab files): scene name -> the root objects and components it holds.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// A scene is in the table when its page manager is in the build (the game's classes are looked up by name).
	// Each scene is one root object named after the scene, carrying its page manager (and what
	// the manager needs besides the common managers, which come from SingleObject). Serialized
	// fields are filled by the engine's blank placeholders; what a scene holds beyond them (the home carousel's
	// entries) its dress step adds.
	public static void Register()
	{
		Add("SceneBoot", "BootManager");
		Add("SceneHome", HomeScene, "HomeManager");
		Add("SceneArena", ArenaScene, "ArenaPageManager");
		Add("SceneBattleLoader", "BattleLoaderPageManager");
		Add("SceneBattle", BattleScene, "GameReferenceContainer", "GameManager", "BattlePageManager");
		Add("SceneBattleResult", BattleResultScene, "BattleResultPageManager");
		Add("SceneGacha", GachaScene, "GashaPageManager");
		Add("SceneGachaResult", GashaResultScene, "GashaResultPageManager");
		Add("SceneMix", "MixPageManager");
		Add("SceneNekobaa", NekobaaScene, "NekobaaPageManager");
		Add("SceneShop", ShopScene, "ShopPageManager");
		Add("SceneLeague", LeagueScene, "LeaguePageManager");
		Add("SceneUnit", UnitScene, "UnitPageManager");
		Add("SceneLocation", LocationScene, "LocationPageManager");
		Add("SceneTower", TowerScene, "TowerPageManager");
		Add("SceneFriend", FriendScene, "FriendPageManager");
		Add("SceneFriendMenu", FriendScene, "FriendPageManager");
		Add("SceneOtherMenu", OtherMenuScene, "OtherMenuPageManager");
		Add("SceneTitle", "TitlePageManager");
		Add("SceneDownLoader", DownLoaderScene, "DownLoaderPageManager");
		Add("SceneMission", MissionScene, "MissionPageManager");
		Add("SceneUnitMenu", UnitMenuScene, "UnitMenuPageManager");
		Add("SceneUnitDetail", "UnitDetailPageManager");
		Add("SceneGashaView", "GashaViewPageManager");
		Add("SceneEvolve", "EvolvePageManager");
		Add("SceneAchievements", AchievementsScene, "AchievementsPageManager");
		Add("SceneLeagueResult", "LeagueResultPageManager");
		Add("SceneSkillViewer", "SkillViewerPageManager");
		Add("SceneStoryPlayer", "StoryPlayerPageManager");
		Add("ScenePresentBox", "PresentBoxPageManager");
		EngineHost.RegisterPrefab("Prefabs/Purchase/PurchasePageManager", PurchasePages);
		EngineHost.RegisterPrefab("Prefabs/Common/CommonPageManager", CommonPages);
		EngineHost.RegisterPrefab("HitCountBonusData/HitCountBonus", HitCountBonusTable);
		EngineHost.RegisterPrefab("Prefabs/Tutorial/TutorialPageManager", DescriptionWindows);
		foreach (Type tag in new[] { typeof(DescriptionHiddenCheckBox), typeof(DescriptionUnitIconGrid) })
		{
			EngineHost.RegisterPrefab(CommonDescriptionTagScript.GetAssetPath() + tag.Name, prefab => DescriptionTag(prefab, tag));
		}
	}

	// The common pages (prefab): each page's widgets (the unit-list confirmations' windows and icon grids, the
	// settings' sliders and buttons) on their pages; the league
	// matching page's own team intro with its six unit anchors, and the VS intro, on the page; the footer's six buttons, named by their UIManager.FooterType ("0".."5"), each sending
	// UIManager.OnClickFooter with itself, with its icon and the scenes it leads to; the header's widgets (name, rank, stamina, scene title, tips
	// ticker) shown with the header; the help description page (it shows through its tween) with its scroll panel
	// and title, and its text (a line 600 wide) and image prefabs.
	private static void CommonPages(GameObject prefab)
	{
		CommonPageManager cpm = prefab.GetComponent<CommonPageManager>();
		LeagueMatchingPlayer player = cpm.dataPageLeagueMatching.matchingPlayer;
		player.unitAnchors = Enumerable.Range(0, 6).Select(i => Child(player.unitAnchor, "unit" + i).transform).ToArray();
		Under(cpm.rootPageLeagueMatching, player);
		Under(cpm.rootPageLeagueMatching, cpm.dataPageLeagueMatching.matchingVS);
		Transform footer = Child(cpm.rootPageIn, "footer").transform;
		SceneList[] scenes = { SceneList.SceneHome, SceneList.SceneUnitMenu, SceneList.SceneGacha, SceneList.SceneShop, SceneList.SceneFriendMenu, SceneList.SceneOtherMenu };
		cpm.dataPageCommon.footer.icons = scenes.Select((scene, i) =>
		{
			GameObject button = Child(footer, i.ToString());
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = SingleObject<UIManager>.instance.gameObject;
			message.functionName = "OnClickFooter";
			CommonFooterObject item = button.AddComponent<CommonFooterObject>();
			item.scene = new[] { scene };
			item.SetFlashOff();
			return Child(button.transform, ((UIManager.FooterType)i).ToString()).AddComponent<UISprite>();
		}).ToArray();
		DataOnPages(cpm);
		// The shared count window's slider likewise (on its prefab, of which each window is a clone): the window's
		// body follows the count that Initialize resets.
		JoinSlider(cpm.dataPageMultiSelectWindow.windowPrefab.multiSelectCounter);
		// The settings window's modes (their tabs in the mode switch): the volumes and switch rows in the system one, the
		// language list in the other; each row's switches in its row.
		CommonPageManager.DataPageOtherMenuSetting setting = cpm.dataPageOtherMenuSetting;
		foreach (Component row in new Component[] { setting.BgmSlider, setting.SeSlider, setting.VoiceSlider, setting.pushObject.transform, setting.storyObject.transform, setting.pvpNoticeObject.transform })
		{
			Under(setting.SystemObject.transform, row);
		}
		Under(setting.LanguageObject.transform, setting.languageList);
		Under(setting.modeChangeObject.transform, setting.systemButton);
		Under(setting.modeChangeObject.transform, setting.languageButton);
		foreach (Component button in new Component[] { setting.pushOnButton, setting.pushOffButton, setting.pushSliderButton })
		{
			Under(setting.pushObject.transform, button);
		}
		Under(setting.storyObject.transform, setting.storyPlayOnButton);
		Under(setting.storyObject.transform, setting.storyPlayOffButton);
		Under(setting.pvpNoticeObject.transform, setting.pvpNoticeOnButton);
		Under(setting.pvpNoticeObject.transform, setting.pvpNoticeOffButton);
		// The header's widgets with it (its stamina label made now: the log-in shows the stamina before the header first shows).
		OnPage(cpm.rootPageIn, cpm.dataPageCommon.header);
		HeaderStaminaInfo stamina = cpm.dataPageCommon.header.staminaInfo;
		stamina.staminaLabel = Child(stamina.transform, "staminaLabel").AddComponent<UILabel>();
		// The title's back button with its image (seen while the screen's header row shows it).
		SceneLabelContents title = cpm.dataPageCommon.header.sceneLabelContents;
		title.buttonBg = Child(title.transform, "buttonBg").AddComponent<UITexture>();
		title.buttonBg.mainTexture = new Texture2D(2, 2) { name = "backButton" };
		CommonPageManager.DataDescription help = cpm.dataDescription;
		cpm.rootPageOtherMenuHelpDescription.gameObject.AddComponent<Tween>();
		OnPage(cpm.rootPageOtherMenuHelpDescription, help);
		help.rootParent.AddComponent<UIPanel>();
		help.descriptionLabelPrehab.AddComponent<UILabel>().width = 600;
		help.descriptionLabelPrehab.AddComponent<LabelTextWrap>();
		help.helpTexturePrehab.AddComponent<UITexture>();
		help.helpTexturePrehab.AddComponent<HelpTexture>();
		// A bonus unit's stage list (made whole here: the blank one stops at the depth bound), its rows' story
		// banner the stage banner cut from the story atlas.
		InfScrlTCharaStage stages = cpm.dataPageTokkouCharaStage.stageList;
		UnityEngine.Object.DestroyImmediate(stages.scrollList.gameObject);
		stages.scrollList = Child(stages.transform, "scrollList").AddComponent<InfScrlTCharaStageList>();
		GameObject stageRow = stages.scrollList.listItemPrefab;
		GameObject stageItem = stageRow.AddComponent<InfScrlTCharaStageListItem>().listItemPrefab;
		TCharaStageListItem stage = stageItem.AddComponent<TCharaStageListItem>();
		UnityEngine.Object.DestroyImmediate(stage.storyBanner.gameObject);
		stage.storyBanner = Child(stageItem.transform, "storyBanner").AddComponent<TCharaStageBanner>();
		// A bonus's details: the list of the bonus units with their bonus.
		InfScrlTChara details = cpm.dataPageTokkouCharaDetail.detailList;
		details.scrollList = Child(details.transform, "scrollList").AddComponent<InfScrlTCharaWithDetailList>();
	}

	// The confirm pages' widgets on their pages, each one's "not enough" line in its NG group (shown when short).
	// The buttons of the tutorial gacha's row and of its confirm page's OK lead the tutorial on; the
	// confirm's NG button (to the shop) carries the same with TutorialEventDelete, so it does not.
	private static void GachaScene(GameObject root)
	{
		GashaPageManager gpm = root.GetComponent<GashaPageManager>();
		Under(gpm.dataRareGashaConfirmData.gashaNG.transform, gpm.dataRareGashaConfirmData.error);
		Under(gpm.dataPageFriendGashaConfirmData.gashaNG.transform, gpm.dataPageFriendGashaConfirmData.error);
		Under(gpm.dataEventGashaConfirmData.gashaNG.transform, gpm.dataEventGashaConfirmData.error);
		Under(gpm.dataPageTicketGashaConfirmData.gashaNG.transform, gpm.dataPageTicketGashaConfirmData.error);
		Under(gpm.dataTutorialGashaConfirmData.gashaNG.transform, gpm.dataTutorialGashaConfirmData.error);
		OnPage(gpm.rootPageRareGashaConfirm, gpm.dataRareGashaConfirmData);
		OnPage(gpm.rootPageFriendGashaConfirm, gpm.dataPageFriendGashaConfirmData);
		OnPage(gpm.rootPageEventGashaConfirm, gpm.dataEventGashaConfirmData);
		OnPage(gpm.rootPageTicketGashaConfirm, gpm.dataPageTicketGashaConfirmData);
		OnPage(gpm.rootPageTutorialGashaConfirm, gpm.dataTutorialGashaConfirmData);
		Child(gpm.dataGashaData.tutorialGashaListItemPrefab.transform, "button").AddComponent<TutorialEventButton>();
		GashaPageManager.DataTutorialGashaConfirmData confirm = gpm.dataTutorialGashaConfirmData;
		foreach (GameObject group in new[] { confirm.gashaOK, confirm.gashaNG })
		{
			Child(group.transform, "button").AddComponent<TutorialEventButton>();
		}
		confirm.gashaNG.transform.Find("button").gameObject.AddComponent<TutorialEventDelete>();
	}

	// The battle's HUD camera, under the camera root; each page's widgets on its page (the give-up window's on the
	// give-up page). The tower's team carousel puts its items where its roll list counts them (one object in the prefab).
	private static void BattleScene(GameObject root)
	{
		GameObject camera = Child(root.GetComponent<GameReferenceContainer>().CameraRoot.transform, "UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		BattlePageManager bpm = root.GetComponent<BattlePageManager>();
		DataOnPages(bpm);
		OnPage(bpm.rootPageBattleGiveUp, bpm.GUP_Labels);
		BattleTowerManager btm = root.GetComponent<GameReferenceContainer>().battleTowerManager;
		UnityEngine.Object.Destroy(btm.battleTowerListContents.gameObject);
		btm.battleTowerListContents = btm.rollListAdviser.contents;
	}

	// The gems that a combo earns when it reaches a hit count (prefab data).
	private static void HitCountBonusTable(GameObject prefab)
	{
		HitCountBonus table = prefab.GetComponent<HitCountBonus>();
		table.hitCountBonusData.Add(new HitCountBonusData { hit_count = 5, nor_gem = 1 });
		table.hitCountBonusData.Add(new HitCountBonusData { hit_count = 10, nor_gem = 1, rare_gem = 1 });
		table.hitCountBonusData.Add(new HitCountBonusData { hit_count = 20, rare_gem = 1, sp_gem = 1 });
	}

	// The description windows (the description page's two, the beginner and achievement pages'), each on its page
	// with its scroll panel; the achievement window's jump and receive buttons in its two-button layout; the
	// achievement reward confirm on its page; the achievement stamp's picture; the label that their texts are made of;
	// the navigator's windows on their pages.
	private static void DescriptionWindows(GameObject prefab)
	{
		TutorialPageManager tpm = prefab.GetComponent<TutorialPageManager>();
		TutorialPageManager.DataPageDescription page = tpm.dataPageDescription;
		foreach ((TutorialPageManager.DataDescriptionBase window, Transform root) in new[] { (page.dataDescription1, page.window1.transform), (page.dataDescription2, page.window2.transform),
			(tpm.dataPageBeginnerAchievement, tpm.rootPageBeginnerAchievement), (tpm.dataPageBeginnerDescription, tpm.rootPageBeginnerDescription) })
		{
			window.rootParent.AddComponent<UIPanel>();
			window.rootParent.AddComponent<UIScrollView>();
			OnPage(root, window);
		}
		OnPage(tpm.rootPageDescriptionDisplay, page);
		// The tutorial navigator's two speech windows, each on its page, which slides in.
		tpm.dataTutorialCommon.naviMessageWindowLeft.transform.SetParent(tpm.rootPageNaviCharaMessageLeft, false);
		tpm.dataTutorialCommon.naviMessageWindowRight.transform.SetParent(tpm.rootPageNaviCharaMessageRight, false);
		tpm.rootPageNaviCharaMessageLeft.gameObject.AddComponent<Tween>();
		tpm.rootPageNaviCharaMessageRight.gameObject.AddComponent<Tween>();
		OnPage(tpm.rootPageAchievementRewardConfirm, tpm.dataPageAchievementRewardConfirm);
		TutorialPageManager.DataPageBeginnerAchievement achievement = tpm.dataPageBeginnerAchievement;
		achievement.jumpButotn.transform.SetParent(achievement.ButtonTwoParent.transform, false);
		achievement.receiveButton.transform.SetParent(achievement.ButtonTwoParent.transform, false);
		tpm.dataPageBeginnerAchievement.stamp.gameObject.AddComponent<TextureString>();
		tpm.dataDescriptionCommon.descriptionLabelPrefab.AddComponent<UILabel>();
		tpm.dataDescriptionCommon.descriptionLabelPrefab.AddComponent<DescriptionLabel>();
	}

	// A description tag's prefab (Prefabs/Description/<name>): its script; the unit icons' grid, four to a line.
	private static void DescriptionTag(GameObject prefab, Type tag)
	{
		CommonDescriptionTagScript script = (CommonDescriptionTagScript)prefab.AddComponent(tag);
		if (script is DescriptionUnitIconGrid grid)
		{
			grid.unitIconParent.gameObject.AddComponent<UIGrid>().maxPerLine = 4;
			prefab.AddComponent<BoxCollider>();
		}
	}

	// The purchase pages (prefab): the jewel pack's bonus text colours, for one present and for several; the pack list,
	// the birthday entry and the birthday shown back sit on their pages.
	private static void PurchasePages(GameObject prefab)
	{
		PurchasePageManager ppm = prefab.GetComponent<PurchasePageManager>();
		Under(ppm.rootPageJewellPurchase.transform, ppm.dataPageJewellPurchase);
		Under(ppm.rootPageAgeConfirm.transform, ppm.inputBirthday);
		Under(ppm.rootPageAgeReconfirm.transform, ppm.labelBirthday);
		GameObject row = ppm.dataPageJewellPurchase.listItemPrefab;
		// A row makes its pack widget in Awake from its prefab, and the list sets itself in (SetItem): no placeholders for them.
		InfiniteScrollJewellPurchaseListItem listItem = row.GetComponent<InfiniteScrollJewellPurchaseListItem>();
		UnityEngine.Object.Destroy(listItem.item.gameObject);
		UnityEngine.Object.Destroy(listItem.scrollList.gameObject);
		JewellPurchaseListItem item = listItem.prefab.GetComponent<JewellPurchaseListItem>();
		item.bonusDetailLabelColorTop = new[] { Color.white, Color.yellow };
		item.bonusDetailLabelColorBottom = new[] { new Color(0.8f, 0.8f, 0.8f), new Color(1f, 0.6f, 0f) };
	}

	// The unit menu's list on its page; a row makes its menu widget in Awake from its prefab, and the list sets itself in.
	private static void UnitMenuScene(GameObject root)
	{
		UnitMenuPageManager umpm = root.GetComponent<UnitMenuPageManager>();
		Under(umpm.rootPageUnitMenuTop, umpm.menuList);
		InfiniteScrollListItem row = umpm.menuList.listItemPrefab.AddComponent<InfiniteScrollListItem>();
		UnityEngine.Object.Destroy(row.item.gameObject);
		UnityEngine.Object.Destroy(row.scrollList.gameObject);
	}

	// The home carousel's five mode entries, in the grid inside its scroll view, at their GameConfig.HomeReelButtonTypes index;
	// its panel clips to one entry, so the screen shows the centred one.
	private static void HomeScene(GameObject root)
	{
		HomeRollListAdviser carousel = root.GetComponent<HomeManager>().rollListAdviser;
		UIPanel clip = carousel.scrollView.gameObject.AddComponent<UIPanel>();
		clip.clipping = UIDrawCall.Clipping.SoftClip;
		clip.baseClipRegion = new Vector4(0f, 0f, carousel.itemSize, 400f);
		carousel.contents.SetParent(carousel.scrollView, false);
		foreach (Type type in new[] { typeof(HomeListItemStory), typeof(HomeListItemPvP), typeof(HomeListItemTower), typeof(HomeListItemLeague), typeof(HomeListItemTrial) })
		{
			GameObject item = new GameObject(type.Name);
			item.transform.SetParent(carousel.contents, false);
			item.transform.localPosition = new Vector3(carousel.homeListItems.Count * carousel.itemSize, 0f);
			carousel.homeListItems.Add((HomeListItem)item.AddComponent(type));
		}
		carousel.max = carousel.homeListItems.Count;
		// The story top's two buttons on its page, to the story stages and to the side story stages.
		HomeManager hm = root.GetComponent<HomeManager>();
		Transform top = hm.rootPageMissionStoryCommonTop;
		EventDelegate.Add(Child(top, "storyButton").AddComponent<UIButton>().onClick, hm.OnClickStoryMission);
		EventDelegate.Add(Child(top, "sideStoryButton").AddComponent<UIButton>().onClick, hm.OnClickSideStoryMission);
		// The carousel, the banner strip, the achievement and present badges, the beginner ladder's label and popup are the
		// home page's: they go with it, so the story top shows none of them.
		Under(hm.rootPageHome, carousel);
		Under(hm.rootPageHome, hm.bannerRollListAdviser);
		Under(hm.rootPageHome, hm.achievementProgressLabel);
		Under(hm.rootPageHome, hm.achievementBadge);
		Under(hm.rootPageHome, hm.presentBoxBadge);
		Under(hm.rootPageHome, hm.beginnerAchievementsPopup.root.transform);
	}

	// The point shop's two content pages (main and sub, swapped on a tab change), each with the point
	// display of the three shop kinds.
	private static void NekobaaScene(GameObject root)
	{
		NekobaaPageManager nbpm = root.GetComponent<NekobaaPageManager>();
		nbpm.dataPageNekobaaShopContents = new[] { nbpm.rootPageNekobaaContentsMain, nbpm.rootPageNekobaaContentsSub }.Select(page =>
		{
			NekobaaShopContents contents = Child(page, "contents").AddComponent<NekobaaShopContents>();
			contents.nbpm = nbpm;
			contents.scrollList.mpb = nbpm;
			// A row makes its product widget in Awake from its product prefab, and the list sets itself in (SetItem): no placeholders for them.
			InfiniteScrollNekobaaListItem row = contents.scrollList.listItemPrefab.AddComponent<InfiniteScrollNekobaaListItem>();
			UnityEngine.Object.Destroy(row.item.gameObject);
			UnityEngine.Object.Destroy(row.scrollList.gameObject);
			contents.pointInfos = Enumerable.Range(0, 3).Select(i => Child(contents.transform, "pointInfo" + i).AddComponent<PointShopInfo>()).ToArray();
			return new NekobaaPageManager.DataPageNekobaaShopContents { pageContents = contents, contentsParent = page };
		}).ToArray();
		// Each header's and the buy confirmation's widgets sit on their page; the tabs are made in the
		// tab anchor, which is the grid that lays them out.
		OnPage(nbpm.rootPageNekobaaHeader, nbpm.dataPageNekobaaHeader);
		OnPage(nbpm.rootPageNekobaaHeaderLimited, nbpm.dataPageNekobaaHeaderLimited);
		OnPage(nbpm.rootPageNekobaaBuyConfirm, nbpm.dataPageNekobaaBuyConfirm);
		UnityEngine.Object.Destroy(nbpm.dataPageNekobaaHeader.tabGrid.gameObject);
		nbpm.dataPageNekobaaHeader.tabGrid = nbpm.dataPageNekobaaHeader.tabAnchor.gameObject.AddComponent<UIGrid>();
		// The count slider tells its counter of a change (which then sets the count and greys out the exchange).
		JoinSlider(nbpm.dataPageNekobaaBuyConfirm.multiSelectCounter);
	}

	// A count slider tells its counter of a change, by target and method as a prefab's wiring does (a clone's slider
	// tells the clone's counter); a prefab's counter, left blank at the depth bound, gets its slider now.
	private static void JoinSlider(MultiSelectCounter counter)
	{
		FieldInfo field = counter.GetType().GetField("uiSlider", BindingFlags.NonPublic | BindingFlags.Instance);
		UISlider slider = (UISlider)field.GetValue(counter);
		if (slider == null)
		{
			field.SetValue(counter, slider = Child(counter.transform, "uiSlider").AddComponent<UISlider>());
		}
		EventDelegate.Add(slider.onChange, new EventDelegate(counter, "OnValueChangeOnSlider"));
	}

	// Moves the widgets of a page's data set that sit on the scene's root onto the page.
	private static void OnPage(Transform page, object widgets)
	{
		foreach (FieldInfo f in widgets.GetType().GetFields())
		{
			Transform t = f.GetValue(widgets) is Component c ? c.transform : f.GetValue(widgets) is GameObject g ? g.transform : null;
			if (t != null && t.parent == page.parent)
			{
				t.SetParent(page, false);
			}
		}
	}

	// The tower's team card (prefab) with its six member slots.
	private static void TowerScene(GameObject root)
	{
		TowerPageManager tpm = root.GetComponent<TowerPageManager>();
		GameObject card = tpm.dataPageTowerBrigadeTeam.brigadeListItemPrefab;
		BrigadeListItem item = card.AddComponent<BrigadeListItem>();
		for (int i = 0; i < item.itemUnits.Length; i++)
		{
			item.itemUnits[i] = Child(card.transform, "unit" + i).AddComponent<BrigadeListItemUnit>();
		}
		// The team check's rows (a prefab with its six member slots) in their grid on the page.
		GameObject row = tpm.dataPageTowerConfirmTeam.confirmListItemPrefab;
		ConfirmListItem confirm = row.AddComponent<ConfirmListItem>();
		for (int i = 0; i < confirm.itemUnits.Length; i++)
		{
			confirm.itemUnits[i] = Child(row.transform, "unit" + i).AddComponent<ConfirmListItemUnit>();
		}
		Under(tpm.rootPageTowerConfirmTeam, tpm.dataPageTowerConfirmTeam.grid);
	}

	// The team's connect skill list (its rows carry the row component) sits on the team page.
	private static void LocationScene(GameObject root)
	{
		LocationPageManager lpm = root.GetComponent<LocationPageManager>();
		Under(lpm.rootPageLocationTop, lpm.connectSkillList);
		lpm.connectSkillList.listItemPrefab.AddComponent<InfiniteScrollCommonTeamConnectSkillListItem>();
	}

	// The shop menu row (prefab inside the menu list's row prefab) with its new-item badge.
	private static void ShopScene(GameObject root)
	{
		GameObject row = root.GetComponent<ShopPageManager>().dataPageShopMenu.list.listItemPrefab;
		GameObject menu = row.GetComponent<InfiniteScrollShopMenuListItem>().menuItemPrefab;
		menu.GetComponent<ShopMenuListItem>().badge.Add(Child(menu.transform, "badge"));
	}

	// The league pages' widgets on their pages (the record tabs on the record header, the violate marks on the team
	// page); the reward rows (prefabs) with the five item slots of their reward display.
	private static void LeagueScene(GameObject root)
	{
		LeaguePageManager lgpm = root.GetComponent<LeaguePageManager>();
		DataOnPages(lgpm);
		OnPage(lgpm.rootPageLeagueFriendBattleRecordMatching, lgpm.dataPageLeagueFriendBattleMatchingRecord);
		Under(lgpm.rootPageLeagueRecordHeader, lgpm.recordMatchingTab);
		Under(lgpm.rootPageLeagueRecordHeader, lgpm.recordFriendBattleTab);
		Under(lgpm.rootPageLeagueBrigadeTeam, lgpm.violateAnimation.transform);
		Under(lgpm.rootPageLeagueTeamDetail, lgpm.teamDetail);
		foreach (InfiniteScrollLeagueRewardListItemBase row in new InfiniteScrollLeagueRewardListItemBase[] {
			lgpm.dataPageLeagueRewardRanking.scrollList.listItemPrefab.AddComponent<InfiniteScrollLeagueRankingRewardListItem>(),
			lgpm.dataPageLeagueRewardTitle.scrollList.listItemPrefab.AddComponent<InfiniteScrollLeagueTitleRewardListItem>() })
		{
			LeagueRewardItem item = row.leagueRewardItemPrefab.AddComponent<LeagueRewardItem>();
			item.rewardItemLabels = Enumerable.Range(0, 5).Select(i => Child(item.rewardLabelAnchor, "rewardItem" + i)).ToArray();
			item.rewardItemName = item.rewardItemLabels.Select(l => Child(l.transform, "name").AddComponent<UILabel>()).ToArray();
		}
	}

	// Each arena page's widgets on its page; the confirm page's three opponent deck slots on it; the position change
	// mask on the change-position page (whose Start and End show and hide it); the location row and the opponent team
	// item (prefabs), each with its three unit slots, which the row and its tab both hold.
	private static void ArenaScene(GameObject root)
	{
		ArenaPageManager apm = root.GetComponent<ArenaPageManager>();
		DataOnPages(apm);
		Under(apm.rootPageArenaLocationTopChangePosition, apm.dataPageArenaLocation.positionChangeMask.transform);
		// The result's waits (seconds): before its points count up, and after them before the arena top shows again.
		apm.dataPageArenaResult.StartWaitTime = 1f;
		apm.dataPageArenaResult.EndWaitLimitTime = 3f;
		ArenaPageManager.DataPageArenaConfirm confirm = apm.dataPageArenaConfirm;
		confirm.arenaEnemyDeck = Enumerable.Range(0, 3)
			.Select(i => Child(apm.rootPageArenaConfirm, "arenaEnemyDeck" + i).AddComponent<ArenaEnemyDeck>()).ToArray();
		foreach (GameObject row in new[] { apm.dataPageArenaLocation.arenalocationListItemPrefab,
			apm.dataPageArenaOpponentTeamConfirm.arenalocationListItemPrefab })
		{
			ArenaListItem item = row.AddComponent<ArenaListItem>();
			for (int i = 0; i < item.itemUnits.Length; i++)
			{
				item.itemUnits[i] = Child(row.transform, "unit" + i).AddComponent<ArenaLocationListItemUnit>();
			}
			item.TabItem.itemUnits = item.itemUnits.ToList();
		}
	}

	// The tips carousel on the download page (its page marks' list saved empty), one item with its picture a tip page.
	private static void DownLoaderScene(GameObject root)
	{
		DownLoaderPageManager dlpm = root.GetComponent<DownLoaderPageManager>();
		LoadingRollListAdviser carousel = dlpm.loadingRollListAdviser;
		Under(dlpm.rootPageDownLoader, carousel);
		carousel.contents.SetParent(carousel.scrollView, false);
		carousel.images = new System.Collections.Generic.List<UISprite>();
		for (int i = 0; i < GameConfig.downLoadTipsTitleList.Count; i++)
		{
			GameObject item = Child(carousel.contents, "tip" + i);
			item.transform.localPosition = new Vector3(i * carousel.itemSize, 0f);
			item.AddComponent<UITexture>();
		}
	}

	// The stage list and the two mission lists, each on its page.
	private static void MissionScene(GameObject root)
	{
		MissionPageManager mpm = root.GetComponent<MissionPageManager>();
		Under(mpm.rootPageStageList, mpm.stageList);
		Under(mpm.rootPageMissionList, mpm.storyMissionList);
		Under(mpm.rootPageEventMissionList, mpm.eventMissionList);
	}

	// The menu and the help lists, each on its page.
	private static void OtherMenuScene(GameObject root)
	{
		OtherMenuPageManager ompm = root.GetComponent<OtherMenuPageManager>();
		Under(ompm.rootPageOtherMenuTop, ompm.menuList);
		Under(ompm.rootPageOtherMenuHelpMain, ompm.helpMainList);
		Under(ompm.rootPageOtherMenuHelpSub, ompm.helpSubList);
	}

	// The category menu on the menu page, the achievement rows on the list page; a row is a button with its title.
	private static void AchievementsScene(GameObject root)
	{
		AchievementsPageManager apm = root.GetComponent<AchievementsPageManager>();
		Under(apm.rootPageTopMenu, apm.categoryList);
		Under(apm.rootPageList, apm.achievementGrid);
		apm.achievementPrefab.AddComponent<BoxCollider>();
		apm.achievementPrefab.AddComponent<UIButton>();
		Child(apm.achievementPrefab.transform, "title").AddComponent<UILabel>();
	}

	// A page's list sits on the page (it shows and hides with it).
	private static void Under(Transform page, Component list)
	{
		list.transform.SetParent(page, false);
	}

	// Each page's widgets (the fields of its dataPage set) sit on the page's root.
	private static void DataOnPages(Component manager)
	{
		foreach (FieldInfo data in manager.GetType().GetFields().Where(f => f.Name.StartsWith("dataPage")))
		{
			FieldInfo page = manager.GetType().GetField("rootPage" + data.Name.Substring(8));
			if (page == null)
			{
				continue;
			}
			OnPage((Transform)page.GetValue(manager), data.GetValue(manager));
		}
	}

	// Each result page's widgets sit on the page's root; the campaign labels in their frames, which the pages show
	// or hide.
	private static void BattleResultScene(GameObject root)
	{
		BattleResultPageManager brpm = root.GetComponent<BattleResultPageManager>();
		DataOnPages(brpm);
		foreach (UILabel label in new[] { brpm.dataPageBattleResultGetCharaExp.campaignLabel, brpm.dataPageBattleResultTowerRareBossReward.trialClearBonusCampaignLabel })
		{
			label.transform.SetParent(Child(label.transform.parent, label.name + "Frame").transform, false);
		}
		// The reward dialogs start closed, their reward labels in the window.
		foreach (ResultHostDialog dialog in new[] { brpm.dataPageBattleResultMainReward.resultHostDialog, brpm.dataPageBattleResultFirstMeeting.resultHostDialog })
		{
			foreach (UILabel label in new[] { dialog.coinLabel, dialog.expLabel, dialog.dropLabel })
			{
				label.transform.SetParent(dialog.window.transform, false);
			}
			dialog.gameObject.SetActive(false);
		}
		// The units' icons are laid out by the grid; the end buttons sit in their grid with their captions; the
		// daily-limit count in its frame, hidden unless the mission has a limit.
		BattleResultPageManager.DataPageBattleResultGetCharaExp exp = brpm.dataPageBattleResultGetCharaExp;
		UnityEngine.Object.Destroy(exp.unitGridAnchor.gameObject);
		exp.unitGridAnchor = exp.unitGrid.transform;
		BattleResultPageManager.DataPageBattleResultGuestReward reward = brpm.dataPageBattleResultGuestReward;
		foreach ((Transform button, string caption) in new[] { (reward.rematchButton.transform, "Retry"), (reward.nextMissionButton.transform, "Next Mission") })
		{
			button.SetParent(reward.buttonsGrid.transform, false);
			Child(button, "label").AddComponent<UILabel>().text = caption;
		}
		reward.remainCount.transform.SetParent(reward.limitedTimes.transform, false);
		reward.limitedTimes.SetActive(false);
	}

	// The drawn unit's detail: its rarity stars; its bonus text's fade restarts when it ends.
	private static void GashaResultScene(GameObject root)
	{
		GashaCharaDetail detail = root.GetComponent<GashaResultPageManager>().dataPageGashaResult.gashaCharaDetail;
		for (int i = 0; i < 6; i++)
		{
			detail.rares.Add(Child(detail.transform, "rare" + i).AddComponent<UISprite>());
		}
		EventDelegate.Add(detail.tokkouTweenAlpha.onFinished, detail.TweenAlphaOnFinished);
	}

	// The unit list (its rows carry the row component) and its sort and filter buttons sit on the list page, the order
	// buttons sending OnClickSortOrder to the page manager; a unit icon takes its tap on its own collider.
	private static void UnitScene(GameObject root)
	{
		UnitPageManager upm = root.GetComponent<UnitPageManager>();
		Under(upm.rootPageUnitTop, upm.dataPageTop.unitList);
		Under(upm.rootPageUnitTop, upm.dataPageTop.sortOrderManager);
		foreach (SortOrderButton button in upm.dataPageTop.sortOrderManager.GetComponentsInChildren<SortOrderButton>(true))
		{
			UIButtonMessage message = Child(button.transform, "m_ButtonMessage").AddComponent<UIButtonMessage>();
			typeof(SortFilter).GetField("m_ButtonMessage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, message);
			message.target = root;
			message.functionName = "OnClickSortOrder";
		}
		InfiniteScrollCommonUnitListItem row = upm.dataPageTop.unitList.listItemPrefab.AddComponent<InfiniteScrollCommonUnitListItem>();
		row.commonListItemPrefab.AddComponent<CommonUnitListItem>().unitIconBasePrefab.AddComponent<BoxCollider>();
		upm.dataPageTop.unitIconPrefab.AddComponent<BoxCollider>();
	}

	// The friend lists sit on the friend top page, the friend menu on the menu page, the id entry on the search page;
	// the detail's request and remove buttons' settings in their buttons.
	private static void FriendScene(GameObject root)
	{
		FriendPageManager fpm = root.GetComponent<FriendPageManager>();
		Under(fpm.rootPageFriendTop, fpm.friendListGrid);
		Under(fpm.rootPageFriendMenuTop, fpm.menuList);
		Under(fpm.rootPageFriendSearch, fpm.searchDescriptionLabel);
		Under(fpm.rootPageFriendSearch, fpm.searchIdInput);
		Under(fpm.friendDetail.requestButton.transform, fpm.friendDetail.cbsRequestButton);
		Under(fpm.friendDetail.removeButton.transform, fpm.friendDetail.cbsRemoveButton);
	}

	private static GameObject Child(Transform parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent, false);
		return child;
	}

	private static void Add(string name, params string[] typeNames)
	{
		Add(name, null, typeNames);
	}

	private static void Add(string name, Action<GameObject> dress, params string[] typeNames)
	{
		Assembly game = Assembly.Load("Game");
		Type[] components = typeNames.Select(n => game.GetType(n)).ToArray();
		if (components.Any(c => c == null))
		{
			return;
		}
		EngineHost.RegisterScene(name, () =>
		{
			GameObject root = new GameObject(name);
			foreach (Type type in components)
			{
				root.AddComponent(type);
			}
			if (dress != null)
			{
				dress(root);
			}
		});
	}
}
