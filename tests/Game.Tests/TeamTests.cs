/*
 * Drives the game through its own screens and checks the results in the account data (`ed`), the
 * shown labels and the `Screen()` text. Each test first boots to the home screen; one test edits
 * the account JSON with `BootWithAccount` before that. Page to page, control moves through the UI
 * managers' click handlers, and each step is followed by `Open<T>(mode)`, which waits for the
 * transit mode. `Tap`, `UnitIcon`, `OpenMix`, `OpenNekobaa` and `Buy` chain those steps for the
 * common flows. Every test finishes with `AssertNoErrors`.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Team editing, unit growth and sale, the Nekobaa shop and the tower start, through the game's screens.
	public class TeamTests : GameTest
	{
		// What NGUI does on a tap of the icon.
		void Tap(UnitIconBase icon)
		{
			// `SendMessage` calls `OnClick` on each component of the icon's GameObject that has
			// one. The frame after it lets the page act on the tap before the next step looks at
			// it.
			icon.SendMessage("OnClick");
			EngineHost.Frame();
		}

		UnitIconBase UnitIcon(ulong charaNo, uint charaId = 0)
		{
			// Only icons under `rootPageUnitTop` are searched, and `First` throws if none matches.
			// A `charaId` of 0 matches any id. `UnitIcon(0, 1004)` picks the icon whose `charaNo`
			// is 0 and whose id is 1004, which the sale test uses as the 1004 material stack.
			return EngineHost.FindActive<UnitPageManager>().rootPageUnitTop.GetComponentsInChildren<UnitIconBase>().First(i => i.charaNo == charaNo && (charaId == 0 || i.id == charaId));
		}

		// The player's data as the server has kept it.
		void LogInAgain()
		{
			// The callback only sets the flag. `RunUntil` keeps the engine running until it is
			// set, and the assert turns a login that never answers into a failure instead of a
			// hang.
			bool done = false;
			nm.Login(res => done = true);
			Assert.True(RunUntil(() => done));
		}

		// The unit menu's mix: the base, then the materials, back on the mix screen.
		MixPageManager OpenMix(ulong baseNo, params ulong[] materials)
		{
			// Each `Open` waits for the page the previous click leads to. The order is base first,
			// then material select, then commit; the materials are tapped in the given order.
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Mix);
			Open<UnitPageManager>(TransitMode.Unit_MixSelect);
			Tap(UnitIcon(baseNo));
			Open<MixPageManager>(TransitMode.Mix_Top);
			EngineHost.FindActive<MixPageManager>().OnClickSelectMaterialCharas();
			Open<UnitPageManager>(TransitMode.Unit_MixAddMulti);
			foreach (ulong no in materials)
			{
				Tap(UnitIcon(no));
			}
			um.OnClickMixAddMultiCommit();
			Open<MixPageManager>(TransitMode.Mix_Top);
			return EngineHost.FindActive<MixPageManager>();
		}

		NekobaaPageManager OpenNekobaa()
		{
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.NekobaaShop);
			Open<NekobaaPageManager>(TransitMode.Shop_NekobaaTop);
			return EngineHost.FindActive<NekobaaPageManager>();
		}

		// Taps the shown product of that price and buys one.
		void Buy(NekobaaPageManager nbpm, string price, TransitMode confirm = TransitMode.Shop_NekobaaBuyConfirm)
		{
			// This matches on the price label text, so it needs exactly the string shown on the
			// product. `First` throws if no shown product has that price.
			nbpm.dataNowNekobaaContents.pageContents.GetComponentsInChildren<NekobaaListItem>().First(i => i.priceLabel.text == price).OnClickItem();
			Open<NekobaaPageManager>(confirm);
			// The button is addressed by its path inside the buy confirmation window. The
			// `confirm` mode differs per shop; the limited coin shop passes
			// `Shop_LimitedCoinConfirm`.
			Click("CommonButton[rootPageNekobaaBuyConfirm/windowPrefab(Clone)/contents/buttonPrefab(Clone)].OnClick");
			EngineHost.Frames(5);
		}

		[Fact]
		public void TeamEditPutsThePickedUnitInThePlace()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Location);
			Open<LocationPageManager>(TransitMode.Location_Top);

			// `teamIcons[1]` is the second place. With the starting team `{1,2,3,4,0,5}` (see the
			// commit test), picking unit 6 there gives `{1,6,3,4,0,5}`.
			Tap(EngineHost.FindActive<LocationPageManager>().teamIcons[1]);
			Open<UnitPageManager>(TransitMode.Unit_LocationSelectOne);
			Tap(UnitIcon(6));
			Open<LocationPageManager>(TransitMode.Location_Top);

			Assert.Equal(new ulong[] { 1, 6, 3, 4, 0, 5 }, ed.missionTeams["1"].GetMembers());
			Assert.Equal("Lv1", EngineHost.FindActive<LocationPageManager>().teamIcons[1].valueLabel.text);
			// The team is checked again after a fresh login, so it must have reached the server
			// and not only the local data.
			LogInAgain();
			Assert.Equal(new ulong[] { 1, 6, 3, 4, 0, 5 }, ed.missionTeams["1"].GetMembers());
			AssertNoErrors();
		}

		// The unit list's rows top down, as the units' numbers.
		ulong[] UnitRows()
		{
			// Rows are ordered by `listNo`, not by hierarchy order, so the array reads top down as
			// the list shows it.
			return EngineHost.FindActive<UnitPageManager>().dataPageTop.unitList.GetComponentsInChildren<InfiniteScrollCommonUnitListItem>()
				.OrderBy(r => r.listNo).Select(r => r.GetComponentInChildren<UnitIconBase>().charaNo).ToArray();
		}

		[Fact]
		public void SortingTheUnitListReordersItsRowsAndAFilterHidesAnAttribute()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.UnitList);
			Open<UnitPageManager>(TransitMode.Unit_Top);
			Assert.Equal(new ulong[] { 3, 2, 7, 1, 9, 4, 6, 8, 5 }, UnitRows());

			// The order and filter buttons' messages, as the screen wires them.
			Click("UIButtonMessage[m_OrderDescending/m_ButtonMessage].OnClick");
			EngineHost.Frame();
			// Descending order gives exactly the reverse of the default order.
			Assert.Equal(new ulong[] { 5, 8, 6, 4, 9, 1, 7, 2, 3 }, UnitRows());

			Click("UIButtonMessage[attributeFilter3/m_ButtonMessage].OnClick");
			EngineHost.Frame();
			// The attribute 3 filter removes units 9 and 1 and keeps the others in the same order.
			Assert.Equal(new ulong[] { 5, 8, 6, 4, 7, 2, 3 }, UnitRows());
			AssertNoErrors();
		}

		[Fact]
		public void TheAlbumShowsEachUnitGotOnce()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Album);
			Open<UnitPageManager>(TransitMode.Unit_Album_Top);
			uint[] ids = EngineHost.FindActive<UnitPageManager>().dataPageTop.unitList.GetComponentsInChildren<UnitIconBase>().Select(i => i.id).ToArray();
			// Both sides are sorted and the account's ids are made distinct, so the test ignores
			// order but fails if an id is shown twice or missing.
			Assert.Equal(ed.userCharas.Values.Select(c => c.chara_id).Distinct().OrderBy(id => id), ids.OrderBy(id => id));
			AssertNoErrors();
		}

		[Fact]
		public void TheDetailOfAUnitWithAnEffectLaysTheEffectOverItsPicture()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.UnitList);
			Open<UnitPageManager>(TransitMode.Unit_Top);
			// Unit 1001 ships an effect whose first blend layer is on.
			Tap(UnitIcon(1));
			Open<UnitDetailPageManager>(TransitMode.UnitDetail_Status);
			// The `Screen()` dump puts the effect's material line, with its shader and texture, on
			// the line right under the picture's texture. The exact spacing in this string is part
			// of the match.
			Assert.Contains("[texture: card_1001]\n          NT/NGUI/CustomEffectR [texture: UnityWhite]", Screen());
			AssertNoErrors();
		}

		[Fact]
		public void TheDetailFromTheUnitListShowsTheAccountsUnit()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.UnitList);
			Open<UnitPageManager>(TransitMode.Unit_Top);
			Tap(UnitIcon(3));
			Open<UnitDetailPageManager>(TransitMode.UnitDetail_Status);
			UnitDetailStatus status = EngineHost.FindActive<UnitDetailPageManager>().unitDetailInfo.status;
			// Unit 3 is level 8 with a cap of 60, and its luck is 1.
			Assert.Equal("8/60", status.levelLabel.text);
			Assert.Equal("1", status.luckLabel.text);
			AssertNoErrors();
		}

		[Fact]
		public void GrowthFeedsTheMaterialsToTheBaseUnitForCoin()
		{
			BootToHome();
			uint coin = ed.getPlayerCoin;
			MixPageManager mix = OpenMix(1, 6, 7);
			// The mix cost for base 1 with materials 6 and 7 is read before starting. The coin
			// check below expects exactly this amount to be taken.
			Assert.Equal(2000u, ed.getMixCost);

			mix.OnClickMixStartButton();
			// Starting the mix first shows the rare confirmation; only its OK goes on to the
			// result view.
			Open<MixPageManager>(TransitMode.Mix_RareConfirm);
			Click("CommonPageManager.OnClickMixRareConfirmOk");
			Open<UnitDetailPageManager>(TransitMode.UnitDetail_Mix_UXView);

			Assert.Equal(coin - 2000, ed.getPlayerCoin);
			// After the mix the base shows level 11 of a cap of 50, and both materials are gone
			// from the account.
			Assert.Equal("11/50", EngineHost.FindActive<UnitDetailPageManager>().unitDetailInfo.status.levelLabel.text);
			Assert.Null(ed.GetPlayerCharaData(6));
			Assert.Null(ed.GetPlayerCharaData(7));
			AssertNoErrors();
		}

		// The picked unit's icons in a confirmation's grid, as unit ids.
		uint[] GridUnits(UIGrid grid)
		{
			// This returns unit ids, not numbers, so two copies of one unit show as the same id.
			return grid.GetComponentsInChildren<UnitIconBase>().Select(i => i.id).ToArray();
		}

		// A 5-star unit picked for sale opens the rare warning, then the sale's confirmation, each listing it.
		[Fact]
		public void SaleOfAFiveStarUnitWarnsListingItThenTakesItAndPaysCoin()
		{
			BootToHome();
			uint coin = ed.getPlayerCoin;
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Sell);
			Open<UnitPageManager>(TransitMode.Unit_SellAddMulti);
			Tap(UnitIcon(9));
			um.OnClickSellAddMultiCommit();
			Open<UnitPageManager>(TransitMode.Unit_SellRareConfirm);
			// Unit 9 is the 5-star 1001. The rare warning's grid and then the sale confirmation's
			// grid must each list only it.
			Assert.Equal(new uint[] { 1001 }, GridUnits(SingleObject<CommonManager>.instance.pageManager.dataPageMixRareConfirm.grid));
			Click("CommonPageManager.OnClickMixRareConfirmOk");
			Open<UnitPageManager>(TransitMode.Unit_SellConfirm);
			Assert.Equal(new uint[] { 1001 }, GridUnits(SingleObject<CommonManager>.instance.pageManager.dataPageCharaListConfirm.grid));
			Click("CommonPageManager.OnClickCharaListConfirmOk");
			Open<UnitPageManager>(TransitMode.Unit_SellAddMulti);

			// The sale pays 100 coin, and the unit leaves both the account and the sell list.
			Assert.Equal(coin + 100, ed.getPlayerCoin);
			Assert.Null(ed.GetPlayerCharaData(9));
			Assert.DoesNotContain(EngineHost.FindActive<UnitPageManager>().rootPageUnitTop.GetComponentsInChildren<UnitIconBase>(), i => i.charaNo == 9);
			AssertNoErrors();
		}

		[Fact]
		public void TeamMemberCannotBePickedForSale()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Sell);
			Open<UnitPageManager>(TransitMode.Unit_SellAddMulti);
			// The icon's index among all active icons builds the `UnitIconBase[n]` click path, so
			// the tap goes through the same click route as a screen tap rather than through `Tap`.
			int member = EngineHost.FindAllActive(typeof(UnitIconBase)).ToList().IndexOf(UnitIcon(1));
			Click("UnitIconBase[" + member + "].OnClick");

			// Unit 1 is in the team, so the tap neither adds it to the selection nor shows its
			// mark.
			Assert.False(ed.IsExistSelectChara(1));
			Assert.False(UnitIcon(1).selectMark.activeSelf);
			AssertNoErrors();
		}

		[Fact]
		public void NekobaaPurchaseSpendsThePointsAndGivesTheItem()
		{
			BootToHome();
			int units = ed.userCharas.Count;
			NekobaaPageManager nbpm = OpenNekobaa();
			Buy(nbpm, "30");
			Assert.Contains("[label: Purchase complete]", Screen());
			Click("CommonPageManager.OnClickConfirmDialogWindow");

			// The starting 100 points less the 30 price leaves 70, in the data and on the shop's
			// point label.
			Assert.Equal(70u, ed.getPlayerNekobaaPoint);
			Assert.Equal("70", nbpm.dataNowNekobaaContents.pageContents.activeInfoObject.pointLabel.text);
			Assert.Equal(units + 1, ed.userCharas.Count);
			// The bought unit is the one with the highest `chara_no`, and it is a 1004.
			Assert.Equal(1004u, ed.userCharas.Values.OrderBy(c => c.chara_no).Last().chara_id);
			AssertNoErrors();
		}

		[Fact]
		public void NekobaaStockLimitedProductShowsTheStockLeft()
		{
			BootToHome();
			NekobaaPageManager nbpm = OpenNekobaa();
			// shop.json: the ticket (5000 coins) is limited to 3.
			Buy(nbpm, "5000");
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			// One buy of the ticket limited to 3 leaves a stock label of 2.
			Assert.Equal("2", nbpm.dataNowNekobaaContents.pageContents.GetComponentsInChildren<NekobaaListItem>().First(i => i.priceLabel.text == "5000").stockLabel.text);
			AssertNoErrors();
		}

		// shop.json: the limited coin shop's unit (10 Leaf coins) is limited to 2; two buys spend 20 of the 30 coins
		// and sell it out.
		[Fact]
		public void LimitedCoinShopProductSellsOutAfterItsStock()
		{
			BootToHome();
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.LimitedCoinShop);
			// `Open` returns the page manager, so no separate lookup is needed.
			NekobaaPageManager nbpm = Open<NekobaaPageManager>(TransitMode.Shop_LimitedCoinFirst);
			for (int i = 0; i < 2; i++)
			{
				Buy(nbpm, "10", TransitMode.Shop_LimitedCoinConfirm);
				Click("CommonPageManager.OnClickConfirmDialogWindow");
			}
			NekobaaListItem item = EngineHost.FindActive<NekobaaListItem>();
			Assert.Equal("0", item.stockLabel.text);
			Assert.True(item.soldOutObject.activeSelf);
			// Two buys at 10 take the 30 coins down to 10, and a stock of 0 shows the sold-out
			// mark.
			Assert.Equal("10", nbpm.dataNowNekobaaContents.pageContents.activeInfoObject.pointLabel.text);
			AssertNoErrors();
		}

		[Fact]
		public void TowerStartsWithItsTeam()
		{
			BootToHome();
			um.OnClickTower();
			Open<TowerPageManager>(TransitMode.Tower_Top);
			Click("TowerPageManager.OnClickTowerStartButton");
			Open<TowerPageManager>(TransitMode.Tower_BrigadeTeamTop);
			// The first place of the first brigade team is replaced with unit 6 before starting.
			Tap(EngineHost.FindActive<TowerPageManager>().brigadeListItems[0].itemUnits[0].unitIconBase);
			Open<UnitPageManager>(TransitMode.Unit_TowerSelectOne);
			Tap(UnitIcon(6));
			Open<TowerPageManager>(TransitMode.Tower_BrigadeTeamTop);
			Click("TowerPageManager.OnClickBrigadeStartButton");
			Open<TowerPageManager>(TransitMode.Tower_ConfirmTeam);
			Click("TowerPageManager.OnClickConfirmTeamStartButton");

			// Reaching the battle loader scene shows that the start went through. The message
			// carries the scene that was reached instead.
			Assert.True(RunUntil(() => sm.nowScene.scene == "SceneBattleLoader"), "no battle: " + sm.nowScene.scene);
			Assert.StartsWith("6,0,", ed.GetTowerTeamAllCharaNos());
			// The stamina after the start must be 32.
			Assert.Equal(32u, ed.getStamina);
			AssertNoErrors();
		}

		[Fact]
		public void TeamCommitNeedsALeaderAndPutsTheFifthPickAtPlaceSix()
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Location);
			Open<LocationPageManager>(TransitMode.Location_Top);
			// The all-change screen starts with the current team picked, so a tap on a picked unit
			// removes it.
			um.OnClickUnitMemberAllChangeButton();
			Open<UnitPageManager>(TransitMode.Unit_LocationAddMulti);

			Tap(UnitIcon(1));
			um.OnClickAddMultiCommit();
			EngineHost.Frames(5);
			// With unit 1 removed the leader place is empty. The commit is refused, the screen
			// stays on the add page and the saved team is unchanged; the dialog is closed before
			// going on.
			Assert.Equal(TransitMode.Unit_LocationAddMulti, (TransitMode)sm.nowScene.to);
			Assert.Equal(new ulong[] { 1, 2, 3, 4, 0, 5 }, ed.missionTeams["1"].GetMembers());
			Click("CommonPageManager.OnClickConfirmDialogWindow");

			Tap(UnitIcon(6));
			Tap(UnitIcon(5));
			Tap(UnitIcon(7));
			um.OnClickAddMultiCommit();
			Open<LocationPageManager>(TransitMode.Location_Top);
			// Unit 6 fills the empty leader place, the tap on 5 empties place six and 7 fills it.
			// Index 4 stays 0 throughout.
			Assert.Equal(new ulong[] { 6, 2, 3, 4, 0, 7 }, ed.missionTeams["1"].GetMembers());
			AssertNoErrors();
		}

		// Unit 1003 has two abilities ('&'): with one open, a second 1003 opens the other with no "at their max" question.
		[Fact]
		public void GrowthWithTheSameUnitOpensItsNextAbility()
		{
			BootWithAccount(account =>
			{
				// The edit runs on the account JSON before boot. Unit 3 gets one ability open, and
				// unit 10 is a copy of it with none open.
				account["u_chara"]["3"]["ability_count"] = 1;
				var twin = (Newtonsoft.Json.Linq.JObject)account["u_chara"]["3"].DeepClone();
				twin["chara_no"] = 10;
				twin["ability_count"] = 0;
				account["u_chara"]["10"] = twin;
			});
			BootToHome();
			MixPageManager mix = OpenMix(3, 10);
			mix.OnClickMixStartButton();
			Open<MixPageManager>(TransitMode.Mix_RareConfirm);
			Click("CommonPageManager.OnClickMixRareConfirmOk");
			Open<UnitDetailPageManager>(TransitMode.UnitDetail_Mix_UXView);
			// The mix opens the second ability, so the count goes from 1 to 2, and the copy is
			// used up.
			Assert.Equal(2u, (uint)Account()["u_chara"]["3"]["ability_count"]);
			Assert.Null(ed.GetPlayerCharaData(10));
			AssertNoErrors();
		}

		[Fact]
		public void GrowthAsksFirstForAMaxLevelBaseOrAFavouriteMaterialAndStopsAtTheCap()
		{
			BootToHome();
			uint coin = ed.getPlayerCoin;
			MixPageManager mix = OpenMix(2, 1);
			mix.OnClickMixStartButton();
			// Base 2 with unit 1 as material first asks about the favourite material. This confirm
			// leads back to the mix top without mixing, so unit 1 is kept.
			Open<MixPageManager>(TransitMode.Mix_FavoriteConfirm);
			Click("CommonPageManager.OnClickMixFavoriteConfirm");
			Open<MixPageManager>(TransitMode.Mix_Top);
			Assert.NotNull(ed.GetPlayerCharaData(1));

			mix = OpenMix(8, 7);
			mix.OnClickMixStartButton();
			EngineHost.Frames(5);
			// Base 8 with material 7 asks first. Answering No leaves the coin and the material
			// unchanged.
			Click("CommonPageManager.OnClickFrameWindowNo");
			Open<MixPageManager>(TransitMode.Mix_Top);
			Assert.Equal(coin, ed.getPlayerCoin);
			Assert.NotNull(ed.GetPlayerCharaData(7));

			mix.OnClickMixStartButton();
			EngineHost.Frames(5);
			Click("CommonPageManager.OnClickFrameWindowYes");
			Open<MixPageManager>(TransitMode.Mix_RareConfirm);
			Click("CommonPageManager.OnClickMixRareConfirmOk");
			Open<UnitDetailPageManager>(TransitMode.UnitDetail_Mix_UXView);
			// Answering Yes completes the mix for 3000 coin, and unit 8 stays at level 30.
			Assert.Equal(coin - 3000, ed.getPlayerCoin);
			Assert.Equal(30u, ed.GetPlayerCharaData(8).chara_level);
			Assert.Null(ed.GetPlayerCharaData(7));
			AssertNoErrors();
		}

		[Fact]
		public void SaleOfRareMaterialsAsksFirstAndATapPastTheStackClearsIt()
		{
			BootToHome();
			uint coin = ed.getPlayerCoin;
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Sell);
			Open<UnitPageManager>(TransitMode.Unit_SellAddMulti);
			UnitIconBase stack = UnitIcon(0, 1004);
			for (int i = 0; i < 4; i++)
			{
				// The stack holds 3. Three taps select all of them and the fourth clears the count
				// to 0, which the next line checks.
				Tap(stack);
			}
			Assert.Equal(0u, ed.GetSelectMaterialNum(1004));
			Tap(stack);
			// Two more taps select 2 of the stack for the rest of the test.
			Tap(stack);

			um.OnClickSellAddMultiCommit();
			Open<UnitPageManager>(TransitMode.Unit_SellRareConfirm);
			Click("CommonPageManager.OnClickMixRareConfirmNo");
			Open<UnitPageManager>(TransitMode.Unit_SellAddMulti);
			// No on the rare question sells nothing, and all 3 remain.
			Assert.Equal(3u, ed.userMaterialCharas["1004"].num);

			um.OnClickSellAddMultiCommit();
			Open<UnitPageManager>(TransitMode.Unit_SellRareConfirm);
			Click("CommonPageManager.OnClickMixRareConfirmOk");
			Open<UnitPageManager>(TransitMode.Unit_SellConfirm);
			Click("CommonPageManager.OnClickCharaListConfirmOk");
			Open<UnitPageManager>(TransitMode.Unit_SellAddMulti);
			// The sale takes the 2 selected, leaving 1, and pays 100 coin.
			Assert.Equal(1u, ed.userMaterialCharas["1004"].num);
			Assert.Equal(coin + 100, ed.getPlayerCoin);
			AssertNoErrors();
		}

		[Fact]
		public void NekobaaPurchaseIsRefusedWithoutEnoughPoints()
		{
			BootToHome();
			NekobaaPageManager nbpm = OpenNekobaa();
			// Three buys at 30 take the 100 points down to 10, below the price.
			for (int i = 0; i < 3; i++)
			{
				Buy(nbpm, "30");
				Click("CommonPageManager.OnClickConfirmDialogWindow");
			}
			int units = ed.userCharas.Count;
			Buy(nbpm, "30");

			// The exchange is greyed out: the tap is refused and the confirmation stays.
			Assert.Equal(TransitMode.Shop_NekobaaBuyConfirm, nbpm.transitMode);
			Assert.DoesNotContain("[label: Purchase complete]", Screen());
			Assert.Equal(10u, ed.getPlayerNekobaaPoint);
			Assert.Equal(units, ed.userCharas.Count);
			AssertNoErrors();
		}

		// The limit break offers only the units that can break; each break uses up the material its table names (a 1004)
		// and raises the unit's grade and its level cap by 10, up to its last grade (2), past which it is refused.
		[Fact]
		public void LimitBreakRaisesTheGradeAndLevelCapAndUsesUpItsMaterials()
		{
			BootToHome();
			// Each pass is one break. The first two raise the cap from 60 to 70, then to 80.
			// `null` marks the third pass, which is refused and shows no detail page.
			foreach (string cap in new[] { "8/70", "8/80", null })
			{
				um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.ExceedLimit);
				Open<UnitPageManager>(TransitMode.Unit_ExceedLimitSelect);
				Assert.Equal(new ulong[] { 3 }, UnitRows());
				Tap(UnitIcon(3));
				EvolvePageManager epm = Open<EvolvePageManager>(TransitMode.ExceedLimit_Top);
				Assert.Equal("Hikari Tsukishiro Dawn Medic ★3",
					EngineHost.FindActive<DescriptionEvolveMaterial>().unitNameLabel.text.Replace("[000000]", ""));
				epm.OnClickEvolve();
				if (cap != null)
				{
					Assert.Equal(cap, Open<UnitDetailPageManager>(TransitMode.UnitDetail_Status).unitDetailInfo.status.levelLabel.text);
				}
			}
			EngineHost.Frames(5);
			Assert.Contains("bodyLabel [label: Exceed Limit.]", Screen());
			Assert.Equal(2u, (uint)Account()["u_chara"]["3"]["exlimit_count"]);
			// Two breaks use one 1004 each, taking the material count from 3 to 1.
			Assert.Equal(1u, (uint)Account()["u_chara_material"]["1004"]["num"]);
			AssertNoErrors();
		}

		// The point shops' scene is kept between visits: the trial coin shop opened after the Nekobaa shop lists its own products.
		[Fact]
		public void TheTrialShopOpenedAfterNekobaaListsItsProducts()
		{
			BootToHome();
			OpenNekobaa();
			// The test returns to the shop menu and opens the trial coin shop in the same kept
			// scene.
			Open<ShopPageManager>(SceneList.SceneShop, TransitMode.Shop_MenuTop);
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.TrialCoinShop);
			NekobaaPageManager nbpm = Open<NekobaaPageManager>(TransitMode.Shop_TrialCoinTop);
			// The list must hold only the trial shop's one product, with none of the Nekobaa
			// shop's products left in it.
			Assert.Equal(new[] { "Kage Yamiyo 20" }, nbpm.dataNowNekobaaContents.pageContents.scrollList.table
				.GetComponentsInChildren<InfiniteScrollNekobaaListItem>()
				.Select(r => r.item.nameLabel.text + " " + r.item.priceLabel.text));
			AssertNoErrors();
		}
	}
}
