using System;
using System.IO;
using LocalNotificationDefine;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	// A new account's first play and the tutorial steps; what the tutorial state gates.
	public class TutorialTests : GameTest
	{
		// Boots again on a copy of the server's data whose account the edit changes.
		void BootWithAccount(Action<JObject> edit)
		{
			BootWithData(dir =>
			{
				JObject account = JObject.Parse(File.ReadAllText(Path.Combine(dir, "account.json")));
				edit(account);
				File.WriteAllText(Path.Combine(dir, "account.json"), account.ToString());
			});
		}

		[Fact]
		public void AnAccountWhoseTutorialEndedIsNotInTutorialPlayAndGetsTheBeginnerShopReminder()
		{
			DateTime end = DateTime.Now.AddDays(-1);
			BootWithAccount(a =>
			{
				a["tutorial_end_date"] = end.ToString("yyyy-MM-ddTHH:mm:ss");
				a["u_product_rookie"] = new JObject();
			});
			BootToHome();
			Assert.False(SingleObject<TutorialManager>.instance.isTutorialPlay);
			NotificationParams reminder = SingleObject<LocalNotificationManager>.instance.notifications[NotificationCategory.ShopBeginnerLimitedTime];
			Assert.Equal(ed.userInfo.playerData.tutorial_end_date.AddDays(2.5), reminder.dateTime);
			AssertNoErrors();
		}
	}
}
