using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The way out to the title and the home's notice queue.
	public class HomeFlowTests : GameTest
	{
		[Fact]
		public void GoToTitlesShowsTheTitleWithNoHeader()
		{
			BootToHome();
			Click("UIButtonMessage[footer/5].OnClick");
			EngineHost.Frames(60);
			Click("UIManager.OnClickSelectOtherMenu", ((int)UIManager.OtherMenuType.GoToTitle).ToString());
			Click("CommonPageManager.OnClickFrameWindowYes");
			Open<TitlePageManager>(TransitMode.Title_Title, 900);
			Assert.DoesNotContain("rootPageIn", Screen());
			AssertNoErrors();
		}

		// A once-only news of the home: it opens after the news list, the home's description after it; a reboot shows it no more.
		[Fact]
		public void TheNewsQueueMovesOnToTheNextNoticeWhenANewsPageCloses()
		{
			BootWithData(dir => File.WriteAllText(Path.Combine(dir, "dl", "master", "news.json"),
				"[{\"news_id\": 7, \"count\": 0, \"transit_to\": 1100, "
				+ "\"op_date\": \"2020-01-01T00:00:00\", \"ed_date\": \"2099-01-01T00:00:00\"}]"));
			BootToHome();
			Assert.Contains("webview/news/index.html]", Screen());
			Click("WebviewPageManager.OnClickClose");
			Assert.True(RunUntil(() => Screen().Contains("webview/news/detail.html?news_id=7]")
				&& Screen().Contains("rootPageWebview"), 60));
			Click("WebviewPageManager.OnClickClose");
			Assert.True(RunUntil(() => Screen().Contains("rootPageDescriptionDisplay"), 60),
				"the home's description never followed the news");

			PlayerHost.Shutdown();
			PlayerHost.Boot();
			BootToHome();
			Assert.True(RunUntil(() => Screen().Contains("headerLabel [label: First Steps]"), 60), "the beginner achievement never opened");
			Assert.DoesNotContain("rootPageWebview", Screen());
			AssertNoErrors();
		}
	}
}
