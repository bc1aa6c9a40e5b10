using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class NetworkTests : GameTest
	{
		readonly ITestOutputHelper output;

		public NetworkTests(ITestOutputHelper output)
		{
			this.output = output;
		}

		void Report(string step)
		{
			output.WriteLine("== " + step + " scene=" + sm.nowScene?.scene + " mode=" + sm.nowScene?.to + " errors=" + EngineHost.Errors.Count);
			foreach (var e in EngineHost.Errors.GroupBy(e => e.ToString().Split('\n').Take(4).Aggregate((a, b) => a + "\n" + b)).Take(6))
			{
				output.WriteLine(e.Count() + "x " + e.Key);
			}
			EngineHost.Errors.Clear();
		}

		[Fact]
		public void ExploreGacha()
		{
			BootToHome();
			Report("home");
			sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
			RunUntil(() => EngineHost.FindActive<GashaPageManager>() != null && EngineHost.FindActive<GashaPageManager>().isReady, 300);
			EngineHost.Frames(60);
			Report("gacha");
			var items = UnityEngine.Object.FindObjectsOfType<GashaListItem>();
			output.WriteLine("items=" + items.Length + " jewels=" + ed.getPlayerJewel + " charas=" + ed.userInfo.playerData.u_chara.Count);
			items.First().OnClickSingle();
			EngineHost.Frames(30);
			Report("confirm");
			output.WriteLine("sel=" + ed.selectGashaData.gasha_type + " " + ed.selectGashaData.gasha_id + " used=" + ed.selectGashaData.used);
			Click("GashaPageManager.OnClickGashaStart");
			EngineHost.Frames(60);
			Report("draw");
			output.WriteLine("jewels=" + ed.getPlayerJewel + " charas=" + ed.userInfo.playerData.u_chara.Count);
			RunUntil(() => EngineHost.FindActive<GashaResultPageManager>() != null, 600);
			Report("view/result");
			output.WriteLine(Screen());
		}

		[Fact]
		public void ExploreShop()
		{
			BootToHome();
			Report("home");
			PlayerPrefs.SetInt("PlayerAge", 25);
			um.ToJewelPurchase();
			RunUntil(() => EngineHost.FindActive<ShopPageManager>() != null, 300);
			EngineHost.Frames(60);
			Report("shop");
			output.WriteLine("products=" + nm.storeProductList.Count + " " + string.Join(",", Prime31.IAP.ProductManager.standInLog));
			var items = UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().Where(i => i.jewel != null).ToArray();
			foreach (var i in items) output.WriteLine("item " + i.jewel.product.productId + " " + i.name);
			output.WriteLine("items=" + items.Length + " jewels=" + ed.getPlayerJewel);
			if (items.Length > 0)
			{
				items.First(i => i.jewel.product.productId == "jewel_005").item.OnClickSelectPurchase();
				EngineHost.Frames(60);
			}
			Report("purchase");
			output.WriteLine("jewels=" + ed.getPlayerJewel + " " + string.Join(",", Prime31.IAP.ProductManager.standInLog));
			output.WriteLine(Screen());
		}

		[Fact]
		public void ExploreLeague()
		{
			BootToHome();
			Report("home");
			sm.LoadScene(SceneList.SceneLeague, TransitMode.League_Top, false);
			RunUntil(() => EngineHost.FindActive<LeaguePageManager>() != null && EngineHost.FindActive<LeaguePageManager>().isReady, 300);
			EngineHost.Frames(60);
			Report("league");
			EngineHost.FindActive<LeaguePageManager>().OnClickMatching_MatchingButton(null);
			for (int i = 0; i < 20; i++)
			{
				EngineHost.Frames(60);
				Report("matching " + i + " state=" + SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.CurrentPlayerState + " cpu=" + um.isMatchingCpu + " common=" + SingleObject<CommonManager>.instance.pageManager.transitMode);
				if (sm.nowScene.scene != "SceneLeague") break;
			}
			output.WriteLine(Screen());
		}

		[Fact]
		public void ExploreAchievement()
		{
			BootToHome();
			Report("home");
			var tpm = SingleObject<TutorialManager>.instance.tpm;
			um.OpenBeginnerAchievement();
			EngineHost.Frames(30);
			Report("open");
			output.WriteLine("tpm mode=" + tpm.transitMode + " ach=" + string.Join(",", ed.u_achievementList.Select(a => a.achievement_id + ":" + a.status)) + " box=" + ed.userInfo.boxListData?.u_box?.Count);
			Click("TutorialPageManager.OnClickAchievementReceive");
			EngineHost.Frames(30);
			Report("receive");
			output.WriteLine("tpm mode=" + tpm.transitMode + " ach=" + string.Join(",", ed.u_achievementList.Select(a => a.achievement_id + ":" + a.status)) + " box=" + ed.userInfo.boxListData?.u_box?.Count);
			output.WriteLine(Screen());
		}

		[Fact]
		public void ExploreFriend()
		{
			BootToHome();
			Report("home");
			sm.LoadScene(SceneList.SceneFriend, TransitMode.Friend_Top, false);
			RunUntil(() => EngineHost.FindActive<FriendPageManager>() != null && EngineHost.FindActive<FriendPageManager>().isReady, 300);
			EngineHost.Frames(30);
			Report("friend");
			output.WriteLine("friends=" + (nm.friendListData?.friend_list?.Count) + " support=" + nm.supportListData?.Count);
			var fpm = EngineHost.FindActive<FriendPageManager>();
			nm.SupportList(res => { });
			EngineHost.Frames(5);
			var other = nm.supportListData.First(f => f.player_id == 200002);
			fpm.OnClickFriendRequest(other);
			EngineHost.Frames(30);
			Report("request");
			output.WriteLine("common=" + SingleObject<CommonManager>.instance.pageManager.transitMode);
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			EngineHost.Frames(30);
			output.WriteLine("common=" + SingleObject<CommonManager>.instance.pageManager.transitMode + " friends=" + string.Join(",", nm.friendListData.friend_list.Values.Select(f => f.player_id + ":" + f.friend_status)));
			fpm.OnClickFriendRequest(other);
			EngineHost.Frames(30);
			Report("again");
			output.WriteLine("common=" + SingleObject<CommonManager>.instance.pageManager.transitMode + " scene=" + sm.nowScene.scene);
			output.WriteLine(Screen());
		}

		[Fact]
		public void ExploreStamina()
		{
			BootToHome();
			Report("home");
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.RecoverStamina);
			RunUntil(() => EngineHost.FindActive<ShopPageManager>() != null && EngineHost.FindActive<ShopPageManager>().isReady, 300);
			EngineHost.Frames(30);
			Report("shop");
			output.WriteLine("common=" + SingleObject<CommonManager>.instance.pageManager.transitMode + " stamina=" + ed.getStamina + "/" + ed.getMaxStamina + " jewels=" + ed.getPlayerJewel);
			Click("CommonPageManager.OnClickFrameWindowYes");
			EngineHost.Frames(30);
			Report("yes");
			output.WriteLine("common=" + SingleObject<CommonManager>.instance.pageManager.transitMode + " stamina=" + ed.getStamina + "/" + ed.getMaxStamina + " jewels=" + ed.getPlayerJewel);
			output.WriteLine(Screen());
		}

		[Fact]
		public void ExploreArena()
		{
			BootToHome();
			Report("home");
			sm.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top, false);
			RunUntil(() => EngineHost.FindActive<ArenaPageManager>() != null, 300);
			EngineHost.Frames(60);
			Report("arena");
			var apm = EngineHost.FindActive<ArenaPageManager>();
			var sl = apm.dataPageArenaRankingGeneral.scrollList;
			output.WriteLine("scrollList=" + (sl == null) + " table=" + (sl?.table == null) + " comps=" + (sl?.table == null ? "" : string.Join(",", sl.table.GetComponents<Component>().Select(c => c.GetType().Name))));
			Click("ArenaPageManager.OnClickArenaTop_RankingButton");
			EngineHost.Frames(30);
			Report("ranking");
			output.WriteLine("total=" + (nm.rankingTotalData?.ranking_list?.Count));
			output.WriteLine(Screen());
		}
	}
}
