using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start to the home screen, the page framework, and the lists, carousels and tabs of the screens.
	public class HomeTests : GameTest
	{
		static JToken Shipped(string path)
		{
			return JToken.Parse(File.ReadAllText(Path.Combine(GameServer.DataDir, path)));
		}

		[Fact]
		public void BootReachesHomeWithThePlayersStatusTheCarouselAndTheBanners()
		{
			BootToHome();
			JObject login = Account();
			JObject status = (JObject)login["u_status"];
			string screen = Screen();
			Assert.Contains("playerNameLabel [label: " + status["player_name"] + "]", screen);
			Assert.Contains("playerRankLabel [label: " + status["player_rank"] + "]", screen);
			Assert.Contains("staminaLabel [label: " + status["stamina"] + "/" + status["stamina_max"] + "]", screen);
			Assert.Equal((uint)status["pvp_energy"], ed.getPvPStamina);

			HomeRollListAdviser carousel = EngineHost.FindActive<HomeRollListAdviser>();
			Assert.Equal(new[] { typeof(HomeListItemStory), typeof(HomeListItemPvP), typeof(HomeListItemTower), typeof(HomeListItemLeague), typeof(HomeListItemTrial) },
				carousel.homeListItems.Select(i => i.GetType()));
			// It rests on the entry the game asks for (the open arena), off the league, which is open but locked
			// until the beginner achievements are done.
			Assert.Equal((int)GameConfig.HomeReelButtonTypes.PvP, carousel.target);
			Assert.Matches(@"stateLabel \[label: Open now: \d+d \d+h left\]", screen);
			Assert.Equal("Clear the beginner achievements to unlock.", ((HomeListItemLeague)carousel.homeListItems[3]).lockStateLabel.text);
			Assert.DoesNotContain("lockStateLabel [label: ", screen);

			// One banner per home banner of the start-up data, in its order, each with its downloaded image.
			var homeBanners = ((JObject)login["start_up"]["m_banner"]).Properties().Select(p => p.Value)
				.Where(b => (int)b["banner_division"] == (int)GameConfig.BannerType.Home).OrderBy(b => (int)b["sort_no"]).Select(b => (uint)b["banner_id"]);
			HomeBannerRollListAdviser strip = EngineHost.FindActive<HomeBannerRollListAdviser>();
			Assert.Equal(homeBanners, strip.banners.Select(b => b.data.banner_id));
			Assert.All(strip.banners, b => Assert.Equal(b.data.banner_id.ToString(), b.uiTexture.mainTexture.name));

			// The header's help button on a menu page: its label's style sets no size, so the label keeps its own.
			Open<UnitMenuPageManager>(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
			Assert.Equal(100, EngineHost.FindActive<SceneLabelContents>().helpButton.GetComponent<UILabel>().width);
			AssertNoErrors();
		}

		[Fact]
		public void BootShowsTheTitleWithItsBannersAndItsTapOpensTheHome()
		{
			TitlePageManager title = Open<TitlePageManager>(TransitMode.Title_Title, 900);
			var titleBanners = ((JObject)Account()["start_up"]["m_banner"]).Properties().Select(p => p.Value)
				.Where(b => (int)b["banner_division"] == (int)GameConfig.BannerType.Title).OrderBy(b => (int)b["sort_no"]).Select(b => (int)b["banner_id"]);
			Assert.Equal(titleBanners, title.bannerRollListAdviser.GetComponentsInChildren<BannerTitleBase>().Select(b => (int)b.data.banner_id));
			Assert.All(titleBanners, id => Assert.Contains("uiTexture [texture: " + id + "]", Screen()));
			Click("TitlePageManager.OnClickTitle");
			Open<HomeManager>(TransitMode.Home_Home);
			AssertNoErrors();
		}

		// A lottery win waiting on the server opens its window at home with the player's tickets; closing it
		// confirms the win, which the server then clears.
		[Fact]
		public void ALotteryWinOpensItsWindowAtHomeAndClosingItClearsTheWinOnTheServer()
		{
			BootWithAccount(a =>
			{
				a["u_lottery"] = new JObject { ["1"] = new JObject { ["lottery_id"] = 1, ["num"] = 3 } };
				a["u_lottery_win"] = new JObject { ["lottery_id"] = 1, ["message_lang_id"] = "lottery_win_1" };
			});
			PlayerPrefs.SetInt("FirstOpenWebview", 1);
			BootToHome();
			Assert.Contains(ed.GetLanguageData("lottery_win_1", ed.GetLotteryTicketName(1)), Screen());
			Assert.Equal("Tickets: 3", EngineHost.FindActive<LotteryTicketPlayerCount>().countLabel.text);

			Click("TutorialPageManager.OnClickDescriptionEvent");
			Assert.True(RunUntil(() => Account()["u_lottery_win"] == null, 100), "the win was never cleared");
			Assert.Equal(0u, ed.getLotteryId);
			AssertNoErrors();
		}

		[Fact]
		public void StoryMissionListShowsTheClearedMissionsAndTheNextWithTheirLabelsAndBackShowsTheStages()
		{
			// Two missions of stage 1 cleared on the server before the game logs in.
			Assert.Null(ed.userInfo.playerData);
			foreach (uint id in new uint[] { 100101, 100102 })
			{
				GameApi.Call("ResultSolo", new JObject { ["hash"] = GameApi.Call("StartSolo", new JObject { ["mission_id"] = id })["hash"] });
			}
			BootToHome();
			Click("HomeListItemStory.OnClickStoryMission");
			Open<MissionPageManager>(TransitMode.Mission_Story_Stage_Normal);
			Click("InfiniteScrollStageListItem.OnClickSelectStage");
			EngineHost.Frames(10);

			JObject text = (JObject)Shipped("dl/language/language_en.json")["text"];
			var expected = Shipped("dl/missiondata/missiondatalist.json").Where(m => (int)m["stageId"] == 1)
				.Select(m => (string)text[(string)m["langMissionTitleId"]] + " " + m["stamina"]).ToArray();
			var rows = EngineHost.FindActive<MissionPageManager>().storyMissionList.GetComponentsInChildren<MissionListItem>()
				.Select(r => r.titleLabel.text + " " + r.staminaLabel.text).ToArray();
			Assert.Equal(expected, rows);

			// The header's Back goes to the stage list, not out of the scene.
			Click("SceneLabelContents.OnClickBackButton");
			Open<MissionPageManager>(TransitMode.Mission_Story_Stage_Normal);
			AssertNoErrors();
		}

		// Side stories open and one begun: the story tile opens the story top (without the home's carousel), which leads
		// to the side story stages and, after Back, to the story stages.
		[Fact]
		public void TheStoryTopLeadsToTheSideStoryStagesAndTheStoryStages()
		{
			BootWithData(dir =>
			{
				EditJson(dir, "dl/master/playerparaminfo.json", d => d["isOverseasSideStory"] = true);
				// A side story stage whose mission is cleared.
				EditJson(dir, "dl/stagedata/stagedata.json", d => ((JArray)d["stages"]).Add(
					JObject.Parse("{'id': 701, 'category': 7, 'langStageNameId': 'stage_name_1', 'missionList': [7001]}")));
				EditJson(dir, "account.json",
					d => d["u_mission"] = JObject.Parse("{'7001': {'mission_id': 7001, 'clear_count': 1}}"));
			});
			BootToHome();
			Click("HomeListItemStory.OnClickStoryMission");
			Open<HomeManager>(TransitMode.Home_MissionStoryCommonTop);
			SceneLabelContents header = EngineHost.FindActive<SceneLabelContents>();
			Assert.Equal(("Mission Top", true), (header.label.text, header.isBackButton));
			// The home's carousel and banner strip (rollListAdviser, bannerRollListAdviser), its achievement and present
			// badges and its beginner ladder's label and popup go with the home's page.
			Assert.All(new[] { "rollListAdviser", "achievementProgressLabel", "achievementBadge", "presentBoxBadge" },
				name => Assert.DoesNotContain(name, Screen()));
			Assert.False(EngineHost.FindActive<HomeManager>().beginnerAchievementsPopup.root.activeInHierarchy);
			Click("UIButton[sideStoryButton].OnClick");
			Open<MissionPageManager>(TransitMode.Mission_Story_Stage_SideStoryNormal);
			Assert.Equal(("Side Stories", true), (header.label.text, header.isBackButton));
			Click("SceneLabelContents.OnClickBackButton");
			Open<HomeManager>(TransitMode.Home_MissionStoryCommonTop);
			Click("UIButton[storyButton].OnClick");
			Open<MissionPageManager>(TransitMode.Mission_Story_Stage_Normal);
			AssertNoErrors();
		}

		[Fact]
		public void CarouselCentresTheNearestEntryAfterAScrollAndLoopsAtItsEnds()
		{
			BootToHome();
			HomeRollListAdviser carousel = EngineHost.FindActive<HomeRollListAdviser>();
			// A drag left by a little more than two entries snaps back onto the third.
			carousel.scrollView.localPosition = new Vector3(-2.3f * carousel.itemSize, 0f);
			EngineHost.Frames(60);
			Assert.Equal(2, carousel.target);
			Assert.True(carousel.homeListItems[2].isOn);
			Assert.Equal(-2f * carousel.itemSize, carousel.scrollView.localPosition.x, 1);
			// A drag right from the first entry comes round to the last; the arrows wrap the same way.
			carousel.ImageMove(-2);
			EngineHost.Frames(60);
			carousel.scrollView.localPosition = new Vector3(0.8f * carousel.itemSize, 0f);
			EngineHost.Frames(60);
			Assert.Equal(carousel.max - 1, carousel.target);
			carousel.ImageMove(1);
			EngineHost.Frames(60);
			Assert.True(carousel.homeListItems[0].isOn);
			AssertNoErrors();
		}

		[Fact]
		public void ModeSliderSwitchesTheStoryStagesToHard()
		{
			BootToHome();
			Click("HomeListItemStory.OnClickStoryMission");
			Open<MissionPageManager>(TransitMode.Mission_Story_Stage_Normal);
			MissionModeSliderButton slider = EngineHost.FindActive<MissionPageManager>().missionModeSlider;
			Assert.False(slider.IsState);
			Assert.Equal(ed.GetLanguageData("common_name_375"), slider.buttonLabel.text);

			Click("MissionPageManager.OnClickMissionModeSlider");
			Assert.True(slider.IsState);
			Assert.Equal("05_switch_red", slider.Bg.spriteName);
			Assert.Equal(ed.GetLanguageData("common_name_376"), slider.buttonLabel.text);
			// The list shows the hard stages (the shipped data's one).
			Assert.True(RunUntil(() => Screen().Contains("stageNameLabel [label: " + ed.GetLanguageData("stage_name_2") + "]"), 60));
			Assert.False(SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.isOn);
			AssertNoErrors();
		}
	}
}
