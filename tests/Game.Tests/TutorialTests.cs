/*
 * Boots a new account with tutorial_end_date cleared and plays it from the title through the first
 * battle and each tutorial step, then checks what an ended tutorial leaves behind. The first test
 * hides the first battle's data file during boot to reach the network-error path, puts it back,
 * and retries. It then clicks through a table of steps, each of which must first show its
 * navigator text and cursor. The second test boots an account whose tutorial ended the day before
 * and checks the beginner-shop reminder's time.
 */
using System;
using System.IO;
using System.Linq;
using LocalNotificationDefine;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A new account's first play and the tutorial steps; what the tutorial state gates.
	public class TutorialTests : GameTest
	{
		[Fact]
		public void ANewAccountPlaysTheFirstBattleThenWalksTheTutorialStepsToItsEnd()
		{
			// Set inside the boot callback so the test can move the file back later.
			string inApp = null;
			BootWithData(dir =>
			{
				// A null end date makes the account start as new, with the first battle and the
				// tutorial.
				EditJson(dir, "account.json", a => a["tutorial_end_date"] = null);
				inApp = Path.Combine(dir, "dl", InAppGameData.GetBinPath());
				// With the file renamed, the first battle's data cannot be loaded, which brings up
				// the network-error window.
				File.Move(inApp, inApp + ".off");
			});
			// The first battle's data could not be had: the network-error window says so, and its button starts again.
			PassTitle();
			Assert.True(RunUntil(() => Screen().Contains("bodyLabel [label: Could not connect to the server."), 300), "no network-error window");
			// The file is restored before the window's button is clicked, so the retry finds it.
			File.Move(inApp + ".off", inApp);
			Click("CommonPageManager.OnClickErrorWindow");
			PassTitle();
			Assert.True(RunUntil(() => EngineHost.FindActive<BattlePageManager>() != null), "the first battle never opened");
			Assert.True(ed.IsInAppFirstBattle);
			// During the in-app first battle the player holds three units.
			Assert.Equal(3, ed.userInfo.playerData.u_chara.Count);
			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(() => EngineHost.FindActive<HomeManager>() != null, 4000), "the first battle never ended at home");
			// The account's own units are back for the in-app team's.
			Assert.Equal(((JObject)Account()["u_chara"]).Count, ed.userInfo.playerData.u_chara.Count);
			Assert.False(ed.IsInAppFirstBattle);
			// Each entry lists the clicks of one step; step i waits for navigator text
			// "tutorial_navi_" + (i + 1), so the order of entries must match the text ids.
			string[][] steps =
			{
				new[] { "TutorialPageManager.OnClickTouchEvent" },
				new[] { "UIButtonMessage[footer/1].OnClick" },
				new[] { "UIButtonMessage[footer/2].OnClick" },
				new[] { "TutorialEventButton.OnClick", "GashaListItem.OnClickSingle" },
				new[] { "TutorialEventButton[gashaOK/button].OnClick", "GashaPageManager.OnClickGashaStart" },
			};
			for (int i = 0; i < steps.Length; i++)
			{
				string text = "messageLabel [label: " + ed.GetLanguageData("tutorial_navi_" + (i + 1)) + "]";
				// text is built for each pass of the loop, so the lambda waits for this step's
				// message and not a later one.
				Assert.True(RunUntil(() => Screen().Contains(text) && Screen().Contains("TutorialCursor"), 300), "step " + (i + 1) + " never showed");
				EngineHost.Frames(30);
				// The tutorial end date stays null through every step.
				Assert.Null(Account()["tutorial_end_date"].Value<string>());
				foreach (string click in steps[i])
				{
					Click(click);
				}
			}
			Assert.True(RunUntil(() => EngineHost.FindActive<GashaResultPageManager>() != null, 600), "the tutorial draw never showed its result");
			Assert.False(SingleObject<TutorialManager>.instance.isTutorialPlay);
			Assert.DoesNotContain("TutorialCursor", Screen());
			Assert.NotNull(Account()["tutorial_end_date"].Value<string>());
			// Team Placement shows the player's own team of before the first battle.
			EngineHost.Frames(100);
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Location);
			// Character numbers 1 to 5 are the account's own team.
			Assert.Equal(new ulong[] { 1, 2, 3, 4, 5 }, Open<LocationPageManager>(TransitMode.Location_Top).teamIcons.Select(i => i.charaNo));
			// A restart after the tutorial goes home, not into the first battle again.
			PlayerHost.Shutdown();
			PlayerHost.Boot();
			PassTitle();
			// Waits for either screen, so a restart into the battle fails at the next assert
			// instead of running out the wait.
			Assert.True(RunUntil(() => EngineHost.FindActive<HomeManager>() != null || EngineHost.FindActive<BattlePageManager>() != null, 900));
			Assert.NotNull(EngineHost.FindActive<HomeManager>());
			AssertNoErrors();
		}

		[Fact]
		public void AnAccountWhoseTutorialEndedIsNotInTutorialPlayAndGetsTheBeginnerShopReminder()
		{
			DateTime end = DateTime.Now.AddDays(-1);
			BootWithAccount(a =>
			{
				// Formatted without a time zone, one day before now.
				a["tutorial_end_date"] = end.ToString("yyyy-MM-ddTHH:mm:ss");
				a["u_product_rookie"] = new JObject();
			});
			BootToHome();
			Assert.False(SingleObject<TutorialManager>.instance.isTutorialPlay);
			NotificationParams reminder = SingleObject<LocalNotificationManager>.instance.notifications[NotificationCategory.ShopBeginnerLimitedTime];
			// The reminder falls 2.5 days after the tutorial ended: an end at 10:00 yesterday
			// gives 22:00 tomorrow.
			Assert.Equal(ed.userInfo.playerData.tutorial_end_date.AddDays(2.5), reminder.dateTime);
			AssertNoErrors();
		}
	}
}
