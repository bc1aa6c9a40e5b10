using System.Linq;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A battle from the mission start to its end: clear (result on the server), defeat and give-up; a multi host's battle.
	public class BattleTests : GameTest
	{
		static uint U(JToken t)
		{
			return t == null || t.Type == JTokenType.Null ? 0u : (uint)t;
		}

		// Solo with the first helper of the support list, then the start button of the team screen (with the server
		// down: the network-error dialog, the server back, its retry).
		void StartSolo(bool isServerDown = false)
		{
			Click("UIManager.OnClickSoloMode");
			Assert.True(RunUntil(Shown<FriendListItem>, 300), "no support list");
			Click("FriendListItem.OnClickSelectFriend");
			Assert.Equal(nm.supportListData[0].player_id, ed.userInfo.friendData.player_id);
			Assert.True(RunUntil(Shown<LocationPageManager>, 300));
			if (isServerDown)
			{
				GameServer.Stop();
			}
			Click("UIManager.OnClickSelectMissionStageSolo");
			if (isServerDown)
			{
				Assert.True(RunUntil(() => Screen().Contains("[label: Could not connect to the server."), 300), "no network-error dialog");
				GameServer.Start(PlayerHost.serverPort);
				Click("CommonPageManager.OnClickErrorWindow");
			}
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>(), 600), "the battle never started");
			Assert.False(SingleObject<CommonManager>.instance.pageManager.pageConnecting.isOn);
		}

		// From home: the story, its first stage and its first mission.
		void PickFirstStoryMission()
		{
			BootToHome();
			Click("HomeListItemStory.OnClickStoryMission");
			Assert.True(RunUntil(Shown<InfiniteScrollStageListItem>, 300));
			EngineHost.Errors.Clear();
			Click("InfiniteScrollStageListItem.OnClickSelectStage");
			Click("InfiniteScrollMissionListItem.OnClickSelectStoryMission");
		}

		[Fact]
		public void EventMissionStartsFromTheEventList()
		{
			BootToHome();
			EngineHost.FindActive<HomeBannerRollListAdviser>().banners.Single(b => b.data.scene.Contains("SceneMission")).OnClickHomeBanner();
			Assert.True(RunUntil(() => Shown<InfiniteScrollStageListItem>() && EngineHost.FindActive<MissionPageManager>().transitMode == TransitMode.Mission_Event_Stage, 300));
			Assert.Equal("Event: Bandit Hunt", EngineHost.FindActive<InfiniteScrollStageListItem>().stageNameLabel.text);
			Click("InfiniteScrollStageListItem.OnClickSelectStage");
			Assert.True(RunUntil(Shown<InfiniteScrollEventMissionListItem>, 300), "no event missions");
			Click("InfiniteScrollEventMissionListItem[0].OnClickSelectEventMission");
			Assert.Equal(110101u, ed.userInfo.missionId);
			uint stamina = ed.getStamina;

			StartSolo();
			Assert.Equal(stamina - 10, ed.getStamina);
			AssertNoErrors();
		}

		[Fact]
		public void AnEventMissionOpenedByLimitedJewelsIsToldOfOnce()
		{
			BootWithAccount(a => a["u_jewel_limited"]["1"]["total_num"] = 32);
			BootToHome();
			EngineHost.FindActive<HomeBannerRollListAdviser>().banners.Single(b => b.data.scene.Contains("SceneMission")).OnClickHomeBanner();
			Assert.True(RunUntil(Shown<InfiniteScrollStageListItem>, 300));
			Click("InfiniteScrollStageListItem.OnClickSelectStage");
			Assert.True(RunUntil(Shown<InfiniteScrollEventMissionListItem>, 300), "no event missions");
			// Back on the stage's missions, as a result returns there: the Horde (open at 32 jewels) is told of, once.
			for (int i = 0; i < 2; i++)
			{
				Open<FriendPageManager>(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
				Open<MissionPageManager>(SceneList.SceneMission, TransitMode.Mission_Event_Mission);
				Assert.Equal(i == 0, Screen().Contains("Bandit Hunt: Horde\\nThis mission is now open."));
				Click("CommonPageManager.OnClickConfirmDialogWindow");
			}
			AssertNoErrors();
		}

		// A give-up or a defeat sent its give-up: the battle's hash no longer gives a result.
		static void AssertMissionClosed(string hash)
		{
			Assert.Equal(409, (int)GameApi.Call("ResultSolo", new JObject { ["hash"] = hash })["status_code"]);
		}

		[Fact]
		public void AutoBattleFromTheStoryMissionClearsAndTheServerKeepsDropsAndExp()
		{
			PickFirstStoryMission();
			Assert.Equal(100101u, ed.userInfo.missionId);
			JObject before = Account();
			StartSolo(true);
			Click("BattlePageManager.OnClickAuto");

			Assert.True(RunUntil(Shown<BattleResultPageManager>, 3000), "the auto battle never reached the result");
			EngineHost.Frames(60);
			Assert.Contains("titleLabel [label: The Road Begins]", Screen());
			JObject after = Account();
			Assert.Equal(U(before["u_status"]["exp"]) + 20u, U(after["u_status"]["exp"]));
			// The reward dialog shows the coins the server granted and the experience.
			Assert.Contains($"coinLabel [label: {U(after["u_status"]["coin"]) - U(before["u_status"]["coin"])}]\n        expLabel [label: 20]", Screen());
			Assert.Equal(1u, U(after["u_mission"]["100101"]["clear_count"]));
			// The team's leader got experience too.
			Assert.NotEqual(before["u_chara"]["1"].ToString(), after["u_chara"]["1"].ToString());
			// The units the start answer dropped are the player's now.
			Assert.NotEmpty(ed.userInfo.dropUnitsData);
			Assert.Equal(ed.userInfo.dropUnitsData.Select(d => d.chara_id).OrderBy(i => i),
				((JObject)after["u_chara"]).Properties().Where(p => before["u_chara"][p.Name] == null).Select(p => U(p.Value["chara_id"])).OrderBy(i => i));

			// The result's taps: the reward, the units' experience, the drops, then back to the stage's missions.
			Click("BattleResultPageManager.OnClickPageBattleResult_MainReward");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.BattleResult_GetCharaExp, 300));
			// The empty team slot shows no unit.
			Assert.True(RunUntil(() => Screen().Contains("levelLabel [label: Lv.10]"), 30) && !Screen().Contains("Lv.0"));
			Click("BattleResultPageManager.OnClickPageBattleResultGetCharaExp");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.BattleResult_GuestReward, 300));
			EngineHost.Frames(30);
			Assert.All(ed.userInfo.dropUnitsData, d => Assert.Contains("Drop_" + d.chara_id, Screen()));
			Assert.Contains("nextMissionButton [sprite: btn_orange]", Screen());
			Click("BattleResultPageManager.OnClickPageBattleResultGuestReward");
			// The first result asks for a store review; declined, the result goes on.
			Assert.True(RunUntil(() => Screen().Contains("[label: Review]"), 300));
			Click("CommonPageManager.OnClickFrameWindowNo");
			Assert.True(RunUntil(Shown<MissionPageManager>, 300), "the result did not go back to the missions");
			Assert.Equal(TransitMode.Mission_Story_Mission_Normal, (TransitMode)sm.nowScene.to);
			// The mission that the clear opened shows its new mark.
			Assert.True(RunUntil(() => Screen().Contains("titleLabel [label: Ambush at the Pass]\n          staminaLabel [label: 6]\n          newMark"), 300));
			AssertNoErrors();
		}

		[Fact]
		public void DefeatAndGiveUpEndTheMissionWithoutReward()
		{
			BootToHome();
			EngineHost.Errors.Clear();
			uint exp = U(Account()["u_status"]["exp"]);

			// A lone level 8 unit against the hard event mission: the enemies win, and the player declines to continue.
			ed.RemoveAllCurrentTeamCharaNos();
			ed.SetMissionTeamLocation(2, 1);
			um.SetSelectMissionData(110102);
			StartSolo();
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.Battle_ContinueConfirm, 3000), "no defeat");
			Assert.True(GameManager.IsResultMatch(GameManager.instance.resultCode, GameManager.ResultCode.Defeat));
			string hash = ed.userInfo.hash;
			Click("BattlePageManager.OnClickContineConfirmNo");
			Assert.True(RunUntil(Shown<MissionPageManager>, 300));
			AssertMissionClosed(hash);

			// The give-up from the battle menu while the battle waits for the player's aim (its Settings closed first
			// leave the common header off).
			um.SetSelectMissionData(100101);
			StartSolo();
			Assert.True(RunUntil(() => GameManager.instance.IsSetGamePause(), 300));
			Click("BattlePageManager.OnClickMenuOpen");
			Click("BattlePageManager.OnClickOptionButton");
			Click("CommonPageManager.OnClickSettingOk");
			Assert.DoesNotContain("rootPageIn", Screen());
			Click("BattlePageManager.OnClickGiveUpButton");
			Click("BattlePageManager.OnClickGiveUpYesButton");
			Assert.True(RunUntil(Shown<MissionPageManager>, 300), "the give-up did not end the battle");
			AssertMissionClosed(ed.userInfo.hash);

			JObject after = Account();
			Assert.Equal(exp, U(after["u_status"]["exp"]));
			Assert.True(after["u_mission"] == null || !after["u_mission"].HasValues);
			AssertNoErrors();
		}

		[Fact]
		public void ASoloHelperWhoIsNoFriendIsOfferedOnTheScoutPageAfterTheResult()
		{
			PickFirstStoryMission();
			Click("UIManager.OnClickSoloMode");
			Assert.True(RunUntil(Shown<FriendListItem>, 300), "no support list");
			Click("FriendListItem[1].OnClickSelectFriend");
			Assert.True(RunUntil(Shown<LocationPageManager>, 300));
			Click("UIManager.OnClickSelectMissionStageSolo");
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>(), 600), "the battle never started");
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(Shown<BattleResultPageManager>, 3000), "the auto battle never reached the result");
			Click("BattleResultPageManager.OnClickPageBattleResult_MainReward");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.BattleResult_GetCharaExp, 300));
			Click("BattleResultPageManager.OnClickPageBattleResultGetCharaExp");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.BattleResult_GuestReward, 300));
			EngineHost.Frames(30);
			Click("BattleResultPageManager.OnClickPageBattleResultGuestReward");
			// The helper, Sayaka, is no friend: the scout page offers her, and her request reaches the server.
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.BattleResult_FirstMeeting, 300), "no scout page");
			Assert.Contains("nameLabel [label: Sayaka]", Screen());
			Click("FriendListItem.OnClickFriendRequest");
			Click("CommonPageManager.OnClickFriendDialogYes");
			Assert.True(RunUntil(() => Screen().Contains("[label: A friend request was sent to Sayaka.]"), 300), "no request notice");
			Assert.Equal(2, (int)GameApi.Call("FriendList", new JObject())["friend_list"]["200002"]["friend_status"]);
			AssertNoErrors();
		}

		[Fact]
		public void AStoryBattleQuitMidwayGoesOnFromItsSaveAfterARestartAndItsResultIsAccepted()
		{
			// A lone unit against the third story mission falls once; the player continues (a jewel) before the quit.
			BootToHome();
			ed.RemoveAllCurrentTeamCharaNos();
			ed.SetMissionTeamLocation(1, 1);
			um.SetSelectMissionData(100103);
			StartSolo();
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.Battle_ContinueConfirm, 3000), "no defeat");
			Click("BattlePageManager.OnClickContineConfirmYes");
			Click("BattlePageManager.OnClickContineYes");
			int turn = GameManager.instance.getTurn + 1;
			Assert.True(RunUntil(() => GameManager.instance == null || GameManager.instance.getTurn == turn, 1500)
				&& GameManager.instance != null, "the battle never went on after the continue");
			int map = GameManager.instance.mapIndex;
			string life = Screen().Split('\n').First(l => l.Contains("lifeLabel"));
			int enemies = GameManager.instance.GetEmUnits().Count();

			// The app is closed midway and started again with the same data folder: the battle goes on from its save.
			PlayerHost.Shutdown();
			PlayerHost.Boot();
			PassTitle();
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>() && GameManager.instance.IsSetGamePause(), 900), "the saved battle was not resumed");
			Assert.Equal(turn, GameManager.instance.getTurn);
			Assert.Equal(map, GameManager.instance.mapIndex);
			Assert.Contains(life, Screen());
			Assert.Equal(enemies, GameManager.instance.GetEmUnits().Count());

			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(Shown<BattleResultPageManager>, 3000), "the resumed battle never reached the result");
			Assert.True(RunUntil(() => Screen().Contains("expLabel [label: 45]"), 300), "no reward dialog");
			Assert.Equal(1u, U(Account()["u_mission"]["100103"]["clear_count"]));
			// The continue before the quit costs the no-continue sub-mission (2); the others are sent.
			Assert.Equal("[1,3]", Account()["u_mission"]["100103"]["sub_missions"].ToString(Newtonsoft.Json.Formatting.None));
			// The result clears the save: the next start opens the home screen.
			PlayerHost.Shutdown();
			PlayerHost.Boot();
			BootToHome();
			AssertNoErrors();
		}

		[Fact]
		public void MultiHostRoomWaitsAloneThenAGuestJoinsAndTheHostsBattleClearsWithItsResultOnTheServer()
		{
			PickFirstStoryMission();
			JObject before = Account();
			Click("UIManager.OnClickMultiMode");
			Assert.True(RunUntil(Shown<LocationPageManager>, 300));
			Click("LocationPageManager.OnClickStandbyOk");
			MultiplayManager mm = SingleObject<MultiplayManager>.instance;
			Assert.True(RunUntil(() => mm.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered, 300), "the host's room was never made");

			// Alone, the start asks for members; the room shows again and waits on (no time-out, no solo battle).
			Click("UIManager.OnClickSelectMissionStageMultiHost");
			Assert.True(RunUntil(() => Screen().Contains("bodyLabel [label: Not enough members to set out.]"), 60));
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			EngineHost.Frames(900);
			Assert.True(mm.CurrentRoom.IsVisible && mm.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered && GameManager.instance == null);

			StandInDevice guest = PlayerHost.SecondDevice(false);
			Assert.True(RunUntil(() => ed.multi_player_list.multi_guest.ContainsKey(guest.UserId), 300), "the host never saw the guest");
			// The room's standby, no longer connecting.
			Assert.Equal(TransitMode.Location_Top_mission_Host_standby, (TransitMode)sm.nowScene.to);
			Assert.False(SingleObject<CommonManager>.instance.pageManager.pageConnecting.isOn);
			Click("UIManager.OnClickSelectMissionStageMultiHost");
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>(), 600), "the battle never started");
			Assert.Equal(GameConfig.BattleMode.Multi, GameManager.instance.battleMode);
			// The host's places 0 and 2 (its team's first two fronts), the guest's unit in place 1.
			Assert.Equal(new uint[] { 1001, 1002, 1002 }, GameManager.instance.GetFrontUnits().Select(u => u.unitInfo.id));
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(() => Shown<BattleResultPageManager>(), 3000), "the auto battle never reached the result");

			// The guest got its start data under its id, then the host's actions.
			string guestInfo = (string)guest.got.First(c => (int?)c["kind"] == (int)MultiplayManager.JsonDataKind.GuestInfoList)["json"];
			Assert.Equal(nm.startMultiHostData.hash, (string)JObject.Parse(guestInfo)[guest.UserId]["hash"]);
			Assert.Contains(guest.got, c => (string)c["type"] == "info");
			JObject after = Account();
			Assert.Equal(U(before["u_status"]["exp"]) + 20u, U(after["u_status"]["exp"]));
			Assert.Equal(1u, U(after["u_mission"]["100101"]["clear_count"]));
			AssertNoErrors();
		}

		// The game as a multi guest: the second device hosts the room, sends the players and the start data (the
		// server's hash for the guest), and aims its places; the guest's own place plays auto, the clear ends on the server.
		// The player pays the mission's stamina once, as the guest (the device's start is another player's).
		[Fact]
		public void MultiGuestJoinsTheDevicesRoomPlaysWithTheHostsAimsAndSendsItsResult()
		{
			PickFirstStoryMission();
			JObject before = Account();
			Click("UIManager.OnClickMultiGuestMode");
			Assert.True(RunUntil(Shown<LocationPageManager>, 300));
			StandInDevice host = PlayerHost.SecondDevice(true);
			Assert.True(RunUntil(() => host.CurrentRoom != null, 60));
			Click("LocationPageManager.OnClickStandbyOk");
			Assert.True(RunUntil(() => um.isReceiveMissionData && !sm.isTransiting, 300), "the start data never came");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.Location_Top_mission_Guest_mode_standby && !sm.isTransiting, 300), "no guest standby");
			Assert.False(SingleObject<CommonManager>.instance.pageManager.pageConnecting.isOn);
			Assert.True(um.CheckReceiveMissionDataGuest());
			Click("UIManager.OnClickSelectMissionStageMultiGuest");
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>(), 600), "the guest's battle never started");
			Assert.Equal(U(before["u_status"]["stamina"]) - ed.GetMissionInfo(ed.missionId).stamina, U(Account()["u_status"]["stamina"]));
			// The host's units in places 0 and 2, the guest's first front in place 1.
			Assert.Equal(new uint[] { 1002, 1001, 1003 }, GameManager.instance.GetFrontUnits().Select(u => u.unitInfo.id));
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(() => Shown<BattleResultPageManager>(), 3000), "the guest's battle never reached the result");
			// The guest's own aims went to the host.
			Assert.Contains(host.got, c => (string)c["type"] == "info" && (string)c["user"] == ed.getPlayerId.ToString());
			JObject after = Account();
			Assert.Equal(1u, U(after["u_mission"][ed.missionId.ToString()]["clear_count"]) - U(before["u_mission"]?[ed.missionId.ToString()]?["clear_count"]));
			AssertNoErrors();
		}

		ArenaPageManager Arena()
		{
			return EngineHost.FindActive<ArenaPageManager>();
		}

		// The arena top, its opponents and the start button of Sayaka's deck (the list's order is shuffled): her battle.
		void ArenaBattleAgainstSayakaStarts()
		{
			Click("HomeListItemPvP.OnClickPvP");
			Assert.True(RunUntil(() => Arena() != null && Arena().transitMode == TransitMode.Arena_Top, 300));
			Click("ArenaPageManager.OnClickArenaTop_ConfirmButton");
			Assert.True(RunUntil(() => Arena().transitMode == TransitMode.Arena_Confirm, 300));
			Object.FindObjectsOfType<ArenaEnemyDeck>().First(d => d.nameLabel.text == "Sayaka").OnClickArenaConfirm_StartBattleButton();
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>(), 600), "the arena battle never started");
		}

		[Fact]
		public void ArenaBattleAgainstAnOpponentsTeamEndsInTheArenaResultWithTheServersPointsAndEnergy()
		{
			BootWithData(dir =>
			{
				string file = System.IO.Path.Combine(dir, "account.json");
				System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("\"pvp_point\": 1200", "\"pvp_point\": 1490"));
			});
			BootToHome();
			JObject before = Account();
			ArenaBattleAgainstSayakaStarts();
			// Her team stands on the field, by its places.
			var team = ((JObject)GameApi.Call("OpponentList", new JObject())["opponent_list"].First(o => (string)o["player_name"] == "Sayaka")["u_chara"]).Properties();
			Assert.Equal(team.Select(p => U(p.Value["chara_id"])), GameManager.instance.GetEmUnits().Select(u => u.unitInfo.id));
			Assert.Equal(U(before["u_status"]["pvp_energy"]) - 1, U(Account()["u_status"]["pvp_energy"]));
			Click("BattlePageManager.OnClickAuto");

			Assert.True(RunUntil(() => Shown<ArenaPageManager>() && Arena().transitMode == TransitMode.Arena_Result, 3000), "no arena result");
			JObject after = Account();
			// The shipped schedule's point campaign (1.5) makes a win's 20 points 30.
			uint points = U(before["u_pvp"]["pvp_point"]);
			Assert.Equal(points + 30, U(after["u_pvp"]["pvp_point"]));
			Assert.Equal(U(before["u_pvp"]["win_count"]) + 1, U(after["u_pvp"]["win_count"]));
			Assert.Contains("resultTexture [texture: pvp_result_victory_txt]", Screen());
			// The next floor's reward (floor 4's summon ticket) shows by its item icon.
			Assert.Contains("ItemSprite [sprite: present_icon_gashaticket_1]", Screen());
			// The win climbs a floor (1500): the floor's reward shows by its name and count, and is in the present box
			// (the server's and the game's).
			Assert.True(RunUntil(() => Screen().Contains("titleLabel [label: Rewards]"), 600), "no floor reward");
			Assert.Contains("bodyLabel [label: Summon Ticket x1", Screen());
			JObject box = (JObject)after["box"]["u_box"];
			Assert.Equal(new[] { "8 1 1" }, box.Properties().Where(p => before["box"]["u_box"][p.Name] == null)
				.Select(p => U(p.Value["type"]) + " " + U(p.Value["g_ticket_id"]) + " " + U(p.Value["num"])));
			Assert.Equal(box.Properties().Select(p => p.Name), ed.userInfo.boxListData.u_box.Keys);
			Click("CommonPageManager.OnClickFrameWindowYes");
			// The points count up to the server's, then the arena top shows them, without the result's widgets.
			Assert.Contains("totalFloorPointLabel [label: " + (points + 30) + "]", Screen());
			Assert.True(RunUntil(() => Arena().transitMode == TransitMode.Arena_Top, 600));
			Assert.Contains("arenaPointValueLabel [label: " + (points + 30) + "]", Screen());
			Assert.DoesNotContain("totalFloorPointLabel", Screen());

			// The spent energy has its reminder pending; the PvP notice switched off in the settings removes it.
			var reminders = SingleObject<LocalNotificationManager>.instance.notifications;
			Assert.True(RunUntil(() => reminders.ContainsKey(LocalNotificationDefine.NotificationCategory.PvPEnagyMax), 60));
			sm.LoadScene(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top);
			Assert.True(RunUntil(Shown<OtherMenuPageManager>, 300));
			Click("UIManager.OnClickSelectOtherMenu", ((int)UIManager.OtherMenuType.Setting).ToString());
			Click("CommonPageManager.OnClickSettingPvpNoticeOff");
			Click("CommonPageManager.OnClickSettingOk");
			Assert.False(reminders.ContainsKey(LocalNotificationDefine.NotificationCategory.PvPEnagyMax));
			Assert.False(ed.userInfo.isLocalPush);
			AssertNoErrors();
		}

		[Fact]
		public void ALostArenaBattleLeavesThePointsAsTheyWere()
		{
			BootToHome();
			uint points = U(Account()["u_pvp"]["pvp_point"]);
			// A lone level 1 unit in the arena team: Sayaka's team wins.
			ed.RemoveAllCurrentPvPTeamCharaNos();
			ed.SetPvPTeamLocation(6, 1);
			ArenaBattleAgainstSayakaStarts();
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(() => Shown<ArenaPageManager>() && Arena().transitMode == TransitMode.Arena_Result, 3000),
				"no arena result");
			Assert.Equal(points, U(Account()["u_pvp"]["pvp_point"]));
			Assert.Contains("resultTexture [texture: pvp_result_defeat_txt]", Screen());
			// The points before the battle, and after it once the result has counted (past its start wait, before
			// its end wait is over): no gain.
			Assert.Contains("totalFloorPointLabel [label: " + points + "]", Screen());
			EngineHost.Frames(60);
			Assert.Contains("resultFloorPointLabel [label: 0]", Screen());
			Assert.Contains("totalFloorPointLabel [label: " + points + "]", Screen());
			AssertNoErrors();
		}

		[Fact]
		public void ATowerBattleWithThreeTeamsPlaysToTheTowerResultPagesWithTheTowerRewards()
		{
			BootToHome();
			EngineHost.Errors.Clear();
			JObject before = Account();
			// Two units in the first tower team, one in each of the others.
			um.OnClickTower();
			Assert.True(RunUntil(Shown<TowerPageManager>, 300));
			ed.SetTowerTeamCharaData(1, 1, 1);
			ed.SetTowerTeamCharaData(2, 2, 1);
			ed.SetTowerTeamCharaData(3, 1, 2);
			ed.SetTowerTeamCharaData(8, 1, 3);
			Click("TowerPageManager.OnClickTowerStartButton");
			EngineHost.Frames(30);
			Click("TowerPageManager.OnClickBrigadeStartButton");
			EngineHost.Frames(30);
			Click("TowerPageManager.OnClickConfirmTeamStartButton");
			// The battle starts on the tower's team carousel.
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>() && GameManager.instance.container.battleTowerManager.isSelectingTeam, 600), "the tower battle never started");
			// Only the first team stands on the field; auto mode sends it out.
			Assert.Equal(new ulong[] { 1, 2 }, GameManager.instance.GetMyUnits().Select(u => u.charaData.chara_no));
			Click("BattlePageManager.OnClickAuto");
			// Closed after the first round and started again: the climb goes on with the same team.
			Assert.True(RunUntil(() => GameManager.instance == null || GameManager.instance.getTurn == 1, 1500) && GameManager.instance != null, "no first round");
			string life = Screen().Split('\n').First(l => l.Contains("lifeLabel"));
			PlayerHost.Shutdown();
			PlayerHost.Boot();
			PassTitle();
			Assert.True(RunUntil(() => GameManager.instance != null && Shown<BattlePageManager>() && GameManager.instance.IsSetGamePause(), 900), "the tower battle was not resumed");
			Assert.Equal(new ulong[] { 1, 2 }, GameManager.instance.GetMyUnits().Select(u => u.charaData.chara_no));
			Assert.Contains(life, Screen());
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(Shown<BattleResultPageManager>, 3000), "the tower battle never reached the result");

			// The result's taps: the first clear's rewards of both maps, the maps' rewards, the rare boss of map 2
			// (its enemy set's gems) with the clear bonus, the team's experience (the maps' tower experience).
			Click("BattleResultPageManager.OnClickPageBattleResult_MainReward");
			Assert.True(RunUntil(() => sm.nowScene.to == (uint)TransitMode.BattleResult_TowerFirstClearReward && Screen().Contains("nameLabel [label: Jewels x1]"), 300));
			Click("BattleResultPageManager.OnClickPageBattleResult_TowerFirstClearReward");
			Assert.True(RunUntil(() => Screen().Contains("nameLabel [label: Coins x200]") && Screen().Contains("nameLabel [label: Coins x300]"), 300));
			Click("BattleResultPageManager.OnClickPageBattleResult_TowerMapReward");
			Assert.True(RunUntil(() => Screen().Contains("rareBossRewardLabel [label: 20]") && Screen().Contains("totalCoinLabel [label: 50]"), 300));
			Click("BattleResultPageManager.OnClickPageBattleResult_TowerRareBossReward");
			Assert.True(RunUntil(() => Screen().Contains("expValueLabel [label: 30]"), 300));
			JObject after = Account();
			Assert.Equal(U(before["u_status"]["nekobaa_point"]) + 50, U(after["u_status"]["nekobaa_point"]));
			Assert.Equal(U(before["u_status"]["stone_free"]) + 2, U(after["u_status"]["stone_free"]));
			// The units of the team sent out got the experience, the other teams' not.
			Assert.Equal(U(before["u_chara"]["1"]["chara_exp"]) + 30, U(after["u_chara"]["1"]["chara_exp"]));
			Assert.Equal(before["u_chara"]["3"].ToString(), after["u_chara"]["3"].ToString());
			Click("BattleResultPageManager.OnClickPageBattleResult_TowerGetCharaExp");
			Assert.True(RunUntil(Shown<TowerPageManager>, 300));
			AssertNoErrors();
		}

		[Fact]
		public void ARangePotionWidensTheTeamsAttackCirclesAndShowsItsEffect()
		{
			PickFirstStoryMission();
			StartSolo();
			Assert.True(RunUntil(() => GameManager.instance.IsSetGamePause(), 300));
			CharacterUnit unit = GameManager.instance.GetMyUnits().First();
			float range = unit.GetParamInfo(CharacterBase.UseAttackType.Skill).range;
			// A rare range potion taken: its use commits the change, its result plays the effect (the item manager's calls).
			object process = typeof(GameManager).GetField("process", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameManager.instance);
			process.GetType().GetMethod("UsePotion").Invoke(process, new object[] { BattleItemManager.PotionType.ChangeRange, GameBattle.GameUtility.ItemLevelType.Rare });
			process.GetType().GetMethod("GetPotion").Invoke(process, new object[] { BattleItemManager.PotionType.ChangeRange, GameBattle.GameUtility.ItemLevelType.Rare, unit.mapPosition });
			Assert.Equal(range * 1.4f, unit.GetParamInfo(CharacterBase.UseAttackType.Skill).range, 3);
			Assert.Contains("RangeUp", Screen());
			AssertNoErrors();
		}

		// The speed bar's icons (their units' card pictures), in the dump's order.
		string[] SpeedBar()
		{
			return Screen().Split('\n').Where(l => l.Contains("icon(Clone) [texture: "))
				.Select(l => l.Trim().Substring(22).TrimEnd(']')).ToArray();
		}

		// A unit held opens its detail; while it is open, the next unit touched takes it over at once.
		[Fact]
		public void HoldingAUnitOpensItsDetailWhichFollowsTheNextUnitTouched()
		{
			PickFirstStoryMission();
			StartSolo();
			Assert.True(RunUntil(() => Screen().Contains("Aim at one enemy."), 300));
			PlayerHost.Execute("touch Player_1001 15");
			Assert.Equal("Hayate Kazami", EngineHost.FindActive<BattleCharaDetail>().charaName.text);
			PlayerHost.Execute("touch Player_1002 2");
			Assert.Equal("Mizuki Sen", EngineHost.FindActive<BattleCharaDetail>().charaName.text);
			// The menu button does nothing while the detail shows: the battle goes on once it closes.
			Click("BattlePageManager.OnClickMenuOpen");
			Click("BattlePageManager.OnClickCloseCharaDetail");
			EngineHost.Frames(10);
			Assert.False(GameManager.instance.isOpenMenuWindow);
			AssertNoErrors();
		}

		// The back unit's icon dragged onto its front one's swaps the pair; the unit now in front acts and the pair's
		// icon (its old front's picture) leaves the speed bar.
		[Fact]
		public void DraggingABackIconOntoItsFrontSwapsThePairWhoseIconLeavesTheSpeedBarWhenItActs()
		{
			PickFirstStoryMission();
			StartSolo();
			Assert.True(RunUntil(() => Screen().Contains("Aim at one enemy."), 300));
			PlayerHost.Execute("touch Player_1004 to Player_1001");
			CharacterUnit unit = GameObject.Find("Player_1004").GetComponent<CharacterUnit>();
			Assert.Same(unit, unit.currentBuddy.front);
			EngineHost.Frames(60);
			PlayerHost.Execute("touch mapInCharaRoot/Enemy_9001");
			Assert.True(RunUntil(() => SpeedBar().SequenceEqual(new[] { "card_1003", "card_1002" }), 300));
			Assert.Equal(1, unit.chakra);
			AssertNoErrors();
		}

		[Fact]
		public void SkillWaitsItsTurnsBeforeAndAfterEachUse()
		{
			BootToHome();
			// Unit 1001's skill costs no chakra and waits 4 turns.
			CharacterUnit unit = new GameObject("unit").AddComponent<CharacterUnit>();
			unit.SetupPlayer(ed.GetPlayerCharaData(1), ed.GetUnit(1001), new EntangledInt(0), new EntangledInt(0), false);
			for (int turn = 0; turn < 4; turn++)
			{
				Assert.False(unit.CanUse(CharacterBase.UseAttackType.Skill));
				unit.TurnUpdate();
			}
			Assert.True(unit.CanUse(CharacterBase.UseAttackType.Skill));
			unit.attackType = CharacterBase.UseAttackType.Skill;
			unit.ConsumeChakra();
			Assert.False(unit.CanUse(CharacterBase.UseAttackType.Skill));
		}
	}
}
