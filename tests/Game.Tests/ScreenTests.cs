/*
 * Drives the booted game through its list screens and checks that each list's rows match the data
 * the game reads, or the account it writes back. Each test boots to the home, sometimes after
 * BootWithAccount or BootWithData edit the account or the data folder. It then moves by clicking
 * handler names or calling list items directly, and waits on scene state with frame-bounded
 * RunUntil polls. Rows gathered by the helper functions are compared against values computed from
 * ed, GameApi.Call or Account(). Every test ends with AssertNoErrors, so a screen that logs an
 * error fails even when its rows match.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The lists of the menu, achievement, arena, Nekobaa shop and present box screens, filled from the server stand-in's data.
	public class ScreenTests : GameTest
	{
		/// <summary>
		/// Only items currently under the list's table are read; they are sorted by listNo so the
		/// titles come out in item-number order whatever the child order of the hierarchy is.
		/// </summary>
		static string[] Rows(InfiniteScrollList list)
		{
			return list.table.GetComponentsInChildren<InfiniteScrollListItem>().OrderBy(r => r.listNo).Select(r => r.item.title.text).ToArray();
		}

		// The achievement rows: each row's title.
		static string[] AchievementRows(AchievementsPageManager apm)
		{
			// Takes the first UILabel found in each grid child, so a row's title must be the first
			// label in its hierarchy; rows keep the order GetChildList returns.
			return apm.achievementGrid.GetChildList().Select(r => r.GetComponentInChildren<UILabel>().text).ToArray();
		}

		[Fact]
		public void AchievementListsShowTheOpenCategoriesTheirStepsByStateAndTakeAReward()
		{
			// Formatted like the account's daily_date and taken from TimeUtility.GetNow, so
			// "yesterday" is measured on the same clock the achievement screens compare against.
			string yesterday = TimeUtility.GetNow().AddDays(-1).ToString("yyyy-MM-dd");
			BootWithAccount(a =>
			{
				// Status 1 is what the later steps treat as achieved but not yet taken (149 sets 2
				// for taken, and receiving turns 1 into 2); "0000-00-00" is the date used for a
				// non-daily entry.
				a["u_achievement"]["3"] = new JObject { ["achievement_id"] = 3, ["counter"] = 12, ["status"] = 1, ["daily_date"] = "0000-00-00" };
				// A daily entry's key joins its id and date, so this row is achievement 4 done on
				// the day before today.
				a["u_achievement"]["4_" + yesterday] = new JObject { ["achievement_id"] = 4, ["counter"] = 1, ["status"] = 1, ["daily_date"] = yesterday };
			});
			BootToHome();
			// The home's beginner ladder label shows its step at the first arrival, and the badge its reward waiting.
			Assert.Contains("achievementProgressLabel [label: 1/2]", Screen());
			Assert.Contains("achievementBadge [sprite: ", Screen());
			// The home's achievements button opens them.
			Click("HomeManager.OnClickAchievement");
			// Open waits until the achievements page has arrived in this transit mode before
			// returning its manager.
			AchievementsPageManager apm = Open<AchievementsPageManager>(TransitMode.Achievements_PageTopMenu);
			// Rank A (open from a higher rank than the player's) stays closed.
			Assert.Equal(ed.achievementsCategoryDataList.Where(c => c.openRank <= ed.getPlayerRank).Select(c => ed.GetLanguageData(c.titleTextId)), Rows(apm.categoryList));
			Assert.DoesNotContain(ed.GetLanguageData("achievement_category_4"), Rows(apm.categoryList));

			// Beginner: step 2 is in progress, step 1 achieved (account.json); Rank C's achieved.
			apm.categoryList.table.GetComponentsInChildren<InfiniteScrollListItem>().First(r => r.listNo == 0).OnClickSelectMenu();
			EngineHost.Frame();
			Assert.Equal("Legend", EngineHost.FindActive<SceneLabelContents>().label.text);
			Assert.Equal(new[] { ed.GetLanguageData("achievement_title_2") }, AchievementRows(apm));
			// The "true" argument switches to the achieved tab: the in-progress step 2 is replaced
			// by the achieved step 1.
			Click("AchievementsPageManager.OnClickListTab", "true");
			Assert.Equal(new[] { ed.GetLanguageData("achievement_title_1") }, AchievementRows(apm));
			// A beginner row opens the ladder's window at its step (1 of 2).
			EventDelegate.Execute(apm.achievementGrid.GetChildList()[0].GetComponent<UIButton>().onClick);
			Assert.True(RunUntil(() => Screen().Contains("progressLabel [label: 1/2]"), 60));
			Click("TutorialPageManager.OnClickBeginnerAchievementCancel");
			EngineHost.Frames(30);

			// Yesterday's achieved daily is not today's: it lists as not achieved, its window with no receive button.
			Click("AchievementsPageManager.OnClickBackButton");
			// The argument "5" selects the category whose only row is achievement 4.
			Click("AchievementsPageManager.OnClickCategory", "5");
			Assert.Equal(new[] { ed.GetLanguageData("achievement_title_4") }, AchievementRows(apm));
			EventDelegate.Execute(apm.achievementGrid.GetChildList()[0].GetComponent<UIButton>().onClick);
			// The counter of 1 belongs to yesterday, so today's progress reads 0%.
			Assert.True(RunUntil(() => Screen().Contains("progressLabel [label: 0%]"), 60));
			// The trailing newline makes the match end right after the name, so a longer name that
			// starts with receiveButton does not count.
			Assert.DoesNotContain("receiveButton\n", Screen());
			Click("TutorialPageManager.OnClickRankAchievementClose");
			EngineHost.Frames(30);

			// A fresh data folder and account: the beginner step taken, no daily; Rank C's achieved row lights the home's
			// badge.
			AssertNoErrors();
			NewDataDir();
			BootWithAccount(a =>
			{
				// Marking step 1 as taken leaves Rank C's achieved row as the only reward waiting,
				// so the badge at 153 comes from that row alone.
				a["u_achievement"]["1"]["status"] = 2;
				((JObject)a["u_achievement"]).Remove("4_" + yesterday);
			});
			BootToHome();
			Assert.Contains("achievementBadge [sprite: ", Screen());
			Click("HomeManager.OnClickAchievement");
			apm = Open<AchievementsPageManager>(TransitMode.Achievements_PageTopMenu);

			// Rank C's achieved row opens its window; its receive button sends the reward the master data names (a
			// gacha ticket) to the present box and the reward confirm lists it.
			apm.categoryList.table.GetComponentsInChildren<InfiniteScrollListItem>().First(r => r.listNo == 1).OnClickSelectMenu();
			Click("AchievementsPageManager.OnClickListTab", "true");
			Assert.Equal(new[] { ed.GetLanguageData("achievement_title_3") }, AchievementRows(apm));
			EventDelegate.Execute(apm.achievementGrid.GetChildList()[0].GetComponent<UIButton>().onClick);
			Assert.True(RunUntil(() => Screen().Contains("receiveButton\n"), 60));
			Click("TutorialPageManager.OnClickAchievementReceive");
			// The reward confirm opening is the sign that the receive request has come back.
			Assert.True(RunUntil(() => SingleObject<TutorialManager>.instance.tpm.IsOpenAchievementRewardConfirm(), 60));
			JObject server = Account();
			Assert.Equal(2, (int)server["u_achievement"]["3"]["status"]);
			// JObject keeps its properties in insertion order, so the last box entry is the gift
			// added by this receive.
			JToken gift = ((JObject)server["u_box"]).Properties().Last().Value;
			// Checks the gift's type, ticket id and count together as one array.
			Assert.Equal(new[] { (uint)GameConfig.PresentItemType.GashaTicket, 1u, 1u }, new[] { (uint)gift["type"], (uint)gift["g_ticket_id"], (uint)gift["num"] });
			// Taken, the home's badge goes.
			Click("TutorialPageManager.OnClickAchievementRewardConfirm");
			// Two Backs climb out of the achievement list and then the category menu before Open
			// waits for the home.
			Click("AchievementsPageManager.OnClickBackButton");
			Click("AchievementsPageManager.OnClickBackButton");
			Open<HomeManager>(TransitMode.Home_Home);
			Assert.DoesNotContain("achievementBadge [sprite: ", Screen());
			AssertNoErrors();
		}

		[Fact]
		public void ArenaRankingShowsOneRowPerRankedPlayerInRankOrder()
		{
			BootToHome();
			Click("HomeListItemPvP.OnClickPvP");
			// The null check comes first so that transitMode is only read once the arena page
			// exists.
			Assert.True(RunUntil(() => EngineHost.FindActive<ArenaPageManager>() != null && EngineHost.FindActive<ArenaPageManager>().transitMode == TransitMode.Arena_Top, 300));
			Click("ArenaPageManager.OnClickArenaTop_RankingButton");
			EngineHost.Frames(30);
			// The ranking, a sub-page, has the arena's title and a back button in the header.
			SceneLabelContents header = EngineHost.FindActive<SceneLabelContents>();
			// A tuple compares the title and the back-button flag in one assert.
			Assert.Equal(("Ninja Battle", true), (header.label.text, header.isBackButton));

			// Expected rows follow the RankingTotal result's property order and are formatted the
			// way the three labels are joined, so a row's rank label must read "Rank N".
			var expected = ((JObject)GameApi.Call("RankingTotal", new JObject())["ranking_list"]).Properties()
				.Select(p => "Rank " + p.Value["ranking"] + " " + p.Value["player_name"] + " " + p.Value["pvp_point"]);
			// Only active ranking items count; inactive ones in the scene are not shown rows.
			var rows = Object.FindObjectsOfType<RankingGeneralItem>().Where(r => r.gameObject.activeInHierarchy)
				.Select(r => r.rankingLabel.text + " " + r.nameLabel.text + " " + r.pointLabel.text);
			Assert.Equal(expected, rows);

			// The player's own row shows his leader; another's team opens the opponent popup over it.
			RankingGeneralItem[] items = Object.FindObjectsOfType<RankingGeneralItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			// The player's own row is found by the league team's player name; one of its set
			// textures must be named card_1001.
			Assert.Contains("card_1001", items.First(r => r.nameLabel.text == ed.myLeagueTeam.playerName).GetComponentsInChildren<UITexture>().Where(t => t.mainTexture != null).Select(t => t.mainTexture.name));
			items.First(r => r.nameLabel.text == "Kaito").OnClickTeamDetail();
			EngineHost.Frames(5);
			ArenaOpponentDeck deck = EngineHost.FindActive<ArenaOpponentDeck>();
			// Joins the popup's name, rank, arena points, wins and losses with spaces and compares
			// them against one expected string.
			Assert.Equal("Kaito 1 1500 10 3", string.Join(" ", new[] { deck.userNameLabel, deck.rankValueLabel, deck.arenaPointValueLabel, deck.recorWinValueLabel, deck.recorLoseValueLabel }.Select(l => l.text)));
			AssertNoErrors();
		}

		// The floor the player's points stand on (each floor ends at its points): the top's floor and the floor rewards
		// marked as reached.
		[Fact]
		public void ArenaTopAndFloorRewardsShowTheFloorOfThePlayersPoints()
		{
			BootToHome();
			Click("HomeListItemPvP.OnClickPvP");
			Assert.True(RunUntil(() => EngineHost.FindActive<ArenaPageManager>() != null && EngineHost.FindActive<ArenaPageManager>().transitMode == TransitMode.Arena_Top, 300));
			// With 1200 points the floors ending at 500 and 1000 are passed and the one ending at
			// 1500 is not, so the player stands on floor 3, and 2F and 3F are marked reached.
			Assert.Equal(1200u, ed.getPlayerPvPPoint);
			Assert.Contains("floorNumber [label: 3]", Screen());
			Click("ArenaPageManager.OnClickArenaTop_RewardButton");
			EngineHost.Frames(30);
			var rows = Object.FindObjectsOfType<InfiniteScrollArenaRewardListItem>().Where(r => r.gameObject.activeInHierarchy);
			Assert.Equal(new[] { "2F 500 pt True", "3F 1000 pt True", "4F 1500 pt False", "5F 2000 pt False" },
				rows.Select(r => r.titleLabel.text + " " + r.pointLabel.text + " " + r.achievedMark.activeSelf));
			// The top's team button: the team page's roll list scrolls.
			Click("SceneLabelContents.OnClickBackButton");
			Open<ArenaPageManager>(TransitMode.Arena_Top);
			Click("ArenaPageManager.OnClickArenaTop_EditDeckButton");
			// The location page's roll list only scrolls while this collider is enabled.
			Assert.True(Open<ArenaPageManager>(TransitMode.Arena_Location).dataPageArenaLocation.rollListAdviserCollider.enabled);
			AssertNoErrors();
		}

		// The rows of the open friend list: name and rank.
		string[] FriendRows()
		{
			// Returns no rows while the current scene cache is not the friend page, so RunUntil
			// can poll this during a transition without failing.
			FriendPageManager fpm = sm.GetNowSceneCache() as FriendPageManager;
			return fpm == null ? new string[0] : fpm.friendListGrid.GetComponentsInChildren<FriendListItem>().Select(r => r.nameLabel.text + " " + r.rankLabel.text).ToArray();
		}

		[Fact]
		public void FriendListsShowTheServersPlayersByListAndAnAcceptedRequestBecomesAFriend()
		{
			BootToHome();
			Open<FriendPageManager>(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
			EngineHost.FindActive<FriendPageManager>().menuList.table.GetComponentsInChildren<InfiniteScrollListItem>().First(r => r.listNo == 0).OnClickSelectMenu();
			// Waits for the friend scene, for the transition to finish and for at least one row,
			// so the comparison below does not read a half-filled list.
			Assert.True(RunUntil(() => sm.nowScene.scene == "SceneFriend" && !sm.isTransiting && FriendRows().Length > 0, 300));
			var server = ((JObject)GameApi.Call("FriendList", new JObject())["friend_list"]).Properties().Select(p => p.Value).ToArray();
			// Of the server's list only entries with friend_status 1 belong in the friend list,
			// shown in the server's order.
			Assert.Equal(server.Where(f => (int)f["friend_status"] == 1).Select(f => f["player_name"] + " " + f["player_rank"]), FriendRows());

			// Garan asks to be a friend (account.json): the accept list shows him; accepting him in his detail makes him a friend.
			um.OnClickSelectFriendMenu((int)UIManager.FriendMenuType.AcceptList);
			// The accept list must hold exactly this one row; SequenceEqual also fails on extra
			// rows.
			Assert.True(RunUntil(() => !sm.isTransiting && FriendRows().SequenceEqual(new[] { "Garan 25" }), 300));
			// With a single row, this click selects the requester and opens his detail.
			Click("FriendListItem.OnClickSelectFriend");
			Click("LeagueFriendDetail.OnClickFriendAcceptOk");
			EngineHost.Frames(5);
			// The acceptance is checked on the server's side: this player id's friend_status has
			// become 1.
			Assert.Equal(1, (int)GameApi.Call("FriendList", new JObject())["friend_list"]["200003"]["friend_status"]);
			// Once accepted, the requester leaves the accept list, which is then empty.
			Assert.Empty(FriendRows());
			// The first Back leaves the list, for the friend list it was opened from.
			Click("SceneLabelContents.OnClickBackButton");
			Assert.True(RunUntil(() => !sm.isTransiting && sm.nowScene.to == (uint)TransitMode.Friend_Top, 300));
			AssertNoErrors();
		}

		[Fact]
		public void MenuListsShowTheirEntriesAndARowOpensItsScreen()
		{
			BootToHome();
			Open<UnitMenuPageManager>(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
			InfiniteScrollList menu = EngineHost.FindActive<UnitMenuPageManager>().menuList;
			// The first row must be the unit-list entry, and the menu has nine rows in all.
			Assert.Equal(ed.GetLanguageData("unit_menu_" + (int)UIManager.UnitMenuType.UnitList), Rows(menu)[0]);
			Assert.Equal(9, Rows(menu).Length);
			menu.table.GetComponentsInChildren<InfiniteScrollListItem>().First(r => r.listNo == 0).OnClickSelectMenu();
			Assert.True(RunUntil(() => sm.nowScene.scene == "SceneUnit" && !sm.isTransiting, 300));
			// A unit's detail has no header row of its own: it keeps the list's, whose Back returns to the list.
			TransitMode unitList = (TransitMode)sm.nowScene.to;
			// More than three icons must exist before the click on the icon at index 3 can find
			// its target.
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<UnitIconBase>().Length > 3, 300));
			Click("UnitIconBase[3].OnClick");
			Assert.True(RunUntil(() => (TransitMode)sm.nowScene.to == TransitMode.UnitDetail_Status && !sm.isTransiting, 300));
			Click("SceneLabelContents.OnClickBackButton");
			Assert.True(RunUntil(() => (TransitMode)sm.nowScene.to == unitList && !sm.isTransiting, 300), "Back did not return to the unit list");

			Open<OtherMenuPageManager>(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top);
			OtherMenuPageManager ompm = EngineHost.FindActive<OtherMenuPageManager>();
			Assert.Equal(ed.GetLanguageData("other_menu_" + (int)UIManager.OtherMenuType.Setting), Rows(ompm.menuList)[0]);

			// Help: the main pages, the first one's sub pages, and the first sub page's text in the help window.
			Click("UIManager.OnClickSelectOtherMenu", ((int)UIManager.OtherMenuType.Help_Main).ToString());
			// The main help rows must match the help data's main entries, in order, by their
			// translated titles.
			Assert.Equal(ed.getHelpData.GetList().Select(main => ed.GetLanguageData(main.TitleLangId)), Rows(ompm.helpMainList));
			ompm.helpMainList.table.GetComponentsInChildren<InfiniteScrollListItem>().First(r => r.listNo == 0).OnClickSelectMenu();
			// One frame lets the sub list fill after the main row is selected.
			EngineHost.Frame();
			Assert.Equal(ed.getHelpData.GetData(0).GetList().Select(sub => ed.GetLanguageData(sub.TitleLangId)), Rows(ompm.helpSubList));
			ompm.helpSubList.table.GetComponentsInChildren<InfiniteScrollListItem>().First(r => r.listNo == 0).OnClickSelectMenu();
			EngineHost.Frames(30);
			HelpSubDirectory first = ed.getHelpData.GetData(0).GetDirectoryData(0);
			CommonPageManager.DataDescription help = SingleObject<CommonManager>.instance.pageManager.dataDescription;
			Assert.Equal(ed.GetLanguageData(first.TitleLangId), help.title.text);
			// Only the text before the first "[(2D)" is compared, and the label's newlines are
			// removed, so line wrapping in the window cannot break the match.
			Assert.Contains(ed.GetLanguageData(first.LangId).Split("[(2D)")[0], help.rootParent.GetComponentInChildren<UILabel>().text.Replace("\n", ""));
			AssertNoErrors();
		}

		[Fact]
		public void BonusUnitsOfTheUnitMenuListEachBonusCharacter()
		{
			BootToHome();
			Open<UnitMenuPageManager>(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.TokkouChara);
			// The rows are read again on every call, so RunUntil sees the list as it fills.
			System.Func<string[]> rows = () => SingleObject<CommonManager>.instance.pageManager.rootPageGashaTokkouCharaList.GetComponentsInChildren<GashaTCharaListItem>().Select(r => r.nameLabel.text).ToArray();
			Assert.True(RunUntil(() => rows().Length > 0, 300));
			Assert.Equal(new[] { "Homura Akagi" }, rows());
			AssertNoErrors();
		}

		[Fact]
		public void ChoosingAnotherLanguageLoadsThatLanguagesText()
		{
			// Writes a language file into the data folder before boot; it carries only one text
			// key, which is the one checked after the switch.
			BootWithData(dir => File.WriteAllText(Path.Combine(dir, "dl", "language", "language_ja.json"),
				"{ \"languages\": [ \"Japanese\" ], \"text\": { \"common_name_6\": \"Menu (ja)\" } }"));
			BootToHome();
			// Before the switch the same key reads in English.
			Assert.Equal("Other Menu", ed.GetLanguageData(LanguageConfig.SceneLabelContents.OtherMenu_Top));
			Open<OtherMenuPageManager>(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top);
			Click("UIManager.OnClickSelectOtherMenu", ((int)UIManager.OtherMenuType.Setting).ToString());
			Click("CommonPageManager.OnClickSettingLanguage");
			// Single fails if no Japanese row, or more than one, is listed.
			InfiniteScrollSelectLanguageListItem japanese = Object.FindObjectsOfType<InfiniteScrollSelectLanguageListItem>().Single(row => row.item.language == UILabel.Language.Japanese);
			Assert.Equal("Japanese", japanese.item.nameLabel.text);
			japanese.OnClickSelectLanguage();
			// The header text changes only once the file written above has been loaded.
			Assert.True(RunUntil(() => ed.GetLanguageData(LanguageConfig.SceneLabelContents.OtherMenu_Top) == "Menu (ja)", 60));
			Assert.Equal(LANGUAGE.ja, ed.language);
			AssertNoErrors();
		}

		[Fact]
		public void TheHeaderShowsTheScreensTitleAndItsHelpButtonOpensItsDescription()
		{
			BootToHome();
			Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			SceneLabelContents header = EngineHost.FindActive<SceneLabelContents>();
			Assert.Equal(ed.GetLanguageData(LanguageConfig.SceneLabelContents.Gasha_Top), header.label.text);
			// The gacha top's header shows its help button.
			Assert.True(header.helpButton.activeSelf);
			// Back from the home, which has no hint, the ticker scrolls the same hint again.
			Open<HomeManager>(SceneList.SceneHome, TransitMode.Home_Home);
			Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			Transform ticker = EngineHost.FindActive<CommonTips>().tips.transform;
			// The ticker's x position is sampled before and after ten frames; a change means the
			// hint is scrolling.
			float x = ticker.localPosition.x;
			EngineHost.Frames(10);
			Assert.NotEqual(x, ticker.localPosition.x);

			Click("SceneLabelContents.OnClickHelpButton");
			EngineHost.Frames(30);
			TutorialPageManager.DataDescriptionBase window = SingleObject<TutorialManager>.instance.tpm.dataPageDescription.dataDescription1;
			Assert.Equal(ed.GetLanguageData("description_title_1"), window.headerLabel.text);
			// The description window must show these two reward icons, in this order.
			Assert.Equal(new[] { "present_icon_gashaticket_1", "present_icon_gem_limited_1" }, window.rootParent.GetComponentsInChildren<PresentIconBase>().Select(icon => icon.ItemSprite.spriteName));
			AssertNoErrors();
		}

		[Fact]
		public void TheShopMenusNekobaaRowOpensTheNekobaaShop()
		{
			BootToHome();
			Open<ShopPageManager>(SceneList.SceneShop, TransitMode.Shop_MenuTop);
			EngineHost.Frames(5);
			// Single requires exactly one shop menu row with this menu id.
			Object.FindObjectsOfType<InfiniteScrollShopMenuListItem>().Single(r => r.menu.itemData.menuId == (int)UIManager.ShopMenuType.NekobaaShop).OnClickMenu();
			Assert.True(RunUntil(() => sm.nowScene.scene == "SceneNekobaa" && !sm.isTransiting, 300), "the Nekobaa row did nothing");
			AssertNoErrors();
		}

		[Fact]
		public void NekobaaShowsOneRowPerProductAndATabSwitchesShopAndHighlight()
		{
			BootToHome();
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.NekobaaShop);
			// isReady is awaited as well as the transition, since the rows are read right after.
			Assert.True(RunUntil(() => EngineHost.FindActive<NekobaaPageManager>() != null && EngineHost.FindActive<NekobaaPageManager>().isReady && !sm.isTransiting, 300));
			EngineHost.Frames(5);
			NekobaaPageManager nbpm = EngineHost.FindActive<NekobaaPageManager>();
			// Each row reads as name then price, in listNo order.
			System.Func<string[]> rows = () => nbpm.dataNowNekobaaContents.pageContents.scrollList.table.GetComponentsInChildren<InfiniteScrollNekobaaListItem>()
				.OrderBy(r => r.listNo).Select(r => r.item.nameLabel.text + " " + r.item.priceLabel.text).ToArray();
			// The highlighted tab is the one whose button type is Special03; the result holds one
			// flag per tab.
			System.Func<bool[]> selected = () => nbpm.dataPageNekobaaHeader.tabButtons.Select(t => t.buttonSetting.buttonType == CommonButtonSetting.ButtonType.Special03).ToArray();
			// shop.json: the gem shop sells products 1 and 2, the trial coin shop product 3.
			Assert.Equal(new[] { ed.GetLanguageData(ed.GetUnit(1004).langId) + " 30", ed.GetItemLanguage((uint)GameConfig.PresentItemType.GashaTicket, 1u) + " 5000" }, rows());
			Assert.Equal(new[] { true, false, false }, selected());

			// SendMessage runs the OnClick handlers on the second tab's object, as a tap would.
			nbpm.dataPageNekobaaHeader.tabButtons[1].SendMessage("OnClick");
			EngineHost.Frames(10);
			Assert.Equal(new[] { ed.GetLanguageData(ed.GetUnit(1005).langId) + " 20" }, rows());
			Assert.Equal(new[] { false, true, false }, selected());
			AssertNoErrors();
		}

		[Fact]
		public void PresentBoxShowsTheServersGiftsAndReceiveAllMovesThemToTheAccount()
		{
			BootToHome();
			// The account is read before the receive so the gains can be taken as differences.
			JObject before = Account();
			PresentBoxPageManager pbm = OpenPresentBox();
			System.Func<string[]> rows = () => pbm.scrollList.table.GetComponentsInChildren<InfiniteScrollPresentBoxListItem>().OrderBy(r => r.listNo).Select(r => r.messageLabel.text).ToArray();
			// account.json: jewels, coins, a unit, tickets and friend points, newest first.
			Assert.Equal(((JObject)before["box"]["u_box"]).Properties().Select(p => p.Value).OrderByDescending(b => (System.DateTime)b["create_date"]).ThenBy(b => (int)b["box_no"]).Select(b => (string)b["message"]), rows());

			// The friend points' gift passes their cap and stays (DataTests: the caps).
			Click("PresentBoxPageManager.OnClickReceiveAll");
			EngineHost.Frames(5);
			JObject after = Account();
			// Reads the int found at a dotted JSON path of the account.
			System.Func<JObject, string, int> at = (o, path) => (int)o.SelectToken(path);
			// After receiving all, free stones rise by 5, coins by 500 and ticket 1 by 3, while
			// friend points do not change.
			Assert.Equal(new[] { 5, 500, 3, 0 }, new[] { "u_status.stone_free", "u_status.coin", "u_g_ticket.1.g_ticket_num", "u_status.friend_point" }.Select(k => at(after, k) - at(before, k)));
			// The received unit adds exactly one more chara 1003 to the account.
			Assert.Equal(1, ((JObject)after["u_chara"]).Properties().Count(p => (int)p.Value["chara_id"] == 1003) - ((JObject)before["u_chara"]).Properties().Count(p => (int)p.Value["chara_id"] == 1003));
			// Only one box entry is left, the gift that stayed behind at its cap.
			Assert.Equal(new[] { "5" }, ((JObject)after["box"]["u_box"]).Properties().Select(p => p.Name));
			Assert.Equal(new[] { "campaign" }, rows());
			AssertNoErrors();
		}
	}
}
