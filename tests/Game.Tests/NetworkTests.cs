using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The network jobs through the game's screens and NetworkManager against the server stand-in.
	public class NetworkTests : GameTest
	{
		CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

		static uint Jewels(JObject server)
		{
			return (uint)server["u_status"]["stone_free"] + (uint)server["u_status"]["stone_purchase"];
		}

		// The open notice's title and text, as the dialog shows them.
		string Dialog()
		{
			CommonDialogBase window = cm.pageManager.dataPageConfirmDialogWindow.window;
			return cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow ? window.titleLabel.text + ": " + window.bodyLabel.text : null;
		}

		[Fact]
		public void GachaDrawSpendsJewelsOnTheServerAndShowsTheUnitItAdded()
		{
			BootToHome();
			GashaPageManager gpm = Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			EngineHost.Errors.Clear();
			int units = Account()["u_chara"].Count();
			GashaListItem gasha = gpm.dataPageGashaTop.gashaListItem.First(i => i.gashaRareType == SelectGashaData.GashaType.Rare && i.gashaId == 1);
			// Its top banner shows the downloaded image.
			Assert.Contains("uiTexture [texture: " + gasha.topBannerId + "]", Screen());

			// The draw's bonus button lists its boosted unit.
			gasha.tokkouButton.ClickTokkouButton();
			EngineHost.Frames(5);
			Assert.Equal(new uint[] { 1003 }, ed.gashaTokkouCharas.Select(c => c.unit.id));
			Assert.Contains("nameLabel [label: " + ed.GetLanguageData(ed.GetUnit(1003).langId) + "]", Screen());

			gasha.OnClickSingle();
			Assert.True(RunUntil(() => gpm.transitMode == TransitMode.Gasha_RareGashaConfirm && gpm.isReady, 300));
			Assert.StartsWith("5 ", gpm.dataRareGashaConfirmData.useJewelNum.text);
			Click("GashaPageManager.OnClickGashaStart");
			Assert.True(RunUntil(() => EngineHost.FindActive<GashaResultPageManager>() != null, 600), "the draw never reached its result");
			EngineHost.Frames(60);

			JObject server = Account();
			Assert.Equal(25u, Jewels(server));
			Assert.Equal(25u, ed.getPlayerJewel);
			Assert.Equal(units + 1, server["u_chara"].Count());
			JToken drawn = server["u_chara"].Children<JProperty>().Last().Value;
			Assert.Contains("Drop_" + drawn["chara_id"], EngineHost.FindActive<GashaResultPageManager>().dropView.GetDrops().Select(d => d.name));

			// Tapping the drawn unit opens its detail with its skill.
			Click("DropViewController.OnClickDrop", "Drop_" + drawn["chara_id"]);
			Unit unit = ed.GetUnit((uint)drawn["chara_id"]);
			GashaCharaDetail detail = EngineHost.FindActive<GashaCharaDetail>();
			Assert.Equal(ed.GetLanguageData(unit.langId), detail.charaName.text);
			Assert.Equal(ed.GetLanguageData(ed.GetSkill(unit.skillId).langNameID), detail.gashaCharaSkillDetail.skillName.text);
			Assert.Equal(ed.GetSkillInfoText(unit.skillId), detail.gashaCharaSkillDetail.skillInfo.text);

			// A second draw in the same run: the confirm shows the new balance, the result its own unit.
			Draw(SelectGashaData.GashaType.Rare, TransitMode.Gasha_RareGashaConfirm, "OnClickGashaStart", "5", balance: "25");
			Assert.Equal(units + 2, Account()["u_chara"].Count());
			drawn = Account()["u_chara"].Children<JProperty>().Last().Value;
			Assert.Equal(new[] { "Drop_" + drawn["chara_id"] }, EngineHost.FindActive<GashaResultPageManager>().dropView.GetDrops().Where(d => d != null).Select(d => d.name));
			// The result closes to the draw's confirm, whose Back goes to the gacha top (not to the result).
			Click("DropViewController.Close");
			Open<GashaPageManager>(TransitMode.Gasha_RareGashaConfirm);
			Click("UIManager.OnClickBackButton");
			Open<GashaPageManager>(TransitMode.Gasha_Top);
			AssertNoErrors();
		}

		// An evolution uses up the material unit and turns the unit into its evolved form on the account; its
		// animation (the blazing one for a unit that evolves into one with blazing stars) plays to the end of its last
		// part, then the player's tap opens the evolved unit's detail.
		[Theory]
		[InlineData(1ul, 1006u, "9", "09_00003_kakusei.prefab(Clone) [ss: -loop playing]")]
		[InlineData(2ul, 1007u, "7", "ux_00021_awakening_advance(Clone) [ss: -loop playing]")]
		public void EvolveChangesTheUnitOnTheAccountAndPlaysItsAnimationToTheEnd(ulong charaNo, uint evolvedId, string material, string ux)
		{
			BootToHome();
			um.OnClickSelectUnitMenu((int)UIManager.UnitMenuType.Evolve);
			Assert.True(RunUntil(() => EngineHost.FindActive<UnitPageManager>() != null && EngineHost.FindActive<UnitPageManager>().isReady, 300));
			um.OnClickSelectChara(EngineHost.FindAllActive(typeof(UnitIconBase)).Cast<UnitIconBase>().First(i => i.charaNo == charaNo), 0);
			Assert.True(RunUntil(() => EngineHost.FindActive<EvolvePageManager>() != null && EngineHost.FindActive<EvolvePageManager>().isReady, 300));
			EngineHost.Frames(10);
			Unit before = ed.GetUnit(ed.GetPlayerCharaData(charaNo).chara_id);
			Assert.Equal(ed.GetLanguageData(before.langId) + " " + ed.GetLanguageData(before.langId2) + " ★" + before.rare, EngineHost.FindActive<DescriptionEvolveMaterial>().unitNameLabel.text.Replace("[000000]", ""));

			Click("EvolvePageManager.OnClickEvolve");
			Assert.True(RunUntil(() => Screen().Contains(ux), 30), "the animation never played");
			Assert.True(RunUntil(() => Screen().Contains("[ss: result- playing]"), 600), "the last part never played");
			// A tap while the evolution's last part plays does not cut it short (the awakening's ends on that tap).
			if (charaNo == 1)
			{
				PlayerHost.Touch(new[] { "100", "100" });
				EngineHost.Frames(5);
				Assert.Contains("[ss: result- playing]", Screen());
				Assert.True(RunUntil(() => !Screen().Contains("[ss: result-"), 60), "the last part never ended");
			}
			PlayerHost.Touch(new[] { "100", "100" });
			string evolved = ed.GetLanguageData(ed.GetUnit(evolvedId).langId2);
			Assert.True(RunUntil(() => EngineHost.FindActive<UnitDetailPageManager>() != null && EngineHost.FindActive<UnitDetailInfo>().name2Label.text == evolved, 600), "the evolved unit's detail never opened");
			Assert.Equal(evolvedId, (uint)Account()["u_chara"][charaNo.ToString()]["chara_id"]);
			Assert.Null(Account()["u_chara"][material]);
			AssertNoErrors();
		}

		// The client checks the price against its own jewels; the server, whose jewels were spent elsewhere,
		// answers Conflict, and the game tells the player its data changed and starts again from boot.
		[Fact]
		public void GachaDrawWithJewelsSpentElsewhereShowsTheDataUpdateDialogAndReloads()
		{
			BootToHome();
			GashaPageManager gpm = Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			for (int i = 0; i < 6; i++)
			{
				GameApi.Call("RareGasha", new JObject { ["gasha_id"] = 1, ["play_count"] = 1 });
			}
			int units = Account()["u_chara"].Count();

			gpm.dataPageGashaTop.gashaListItem.First(i => i.gashaRareType == SelectGashaData.GashaType.Rare && i.gashaId == 1).OnClickSingle();
			Assert.True(RunUntil(() => gpm.transitMode == TransitMode.Gasha_RareGashaConfirm && gpm.isReady, 300));
			Assert.True(gpm.dataRareGashaConfirmData.gashaOK.activeSelf);
			Click("GashaPageManager.OnClickGashaStart");
			EngineHost.Frames(5);

			Assert.StartsWith("Confirm: New data is available", Dialog());
			Assert.Equal(units, Account()["u_chara"].Count());
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			PassTitle();
			Assert.True(RunUntil(() => sm.nowScene.scene == "SceneHome" && EngineHost.FindActive<HomeManager>() != null), "the game never came back home: " + sm.nowScene.scene + " " + (TransitMode)sm.nowScene.to + " " + string.Join("\n", EngineHost.Errors.Take(2)));
			Assert.Equal(0u, ed.getPlayerJewel);
		}

		// Chooses the gasha of that kind on the top list, opens its confirmation and starts it with the page's button.
		void Draw(SelectGashaData.GashaType type, TransitMode confirm, string start, string price, string balance = null)
		{
			GashaPageManager gpm = Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			gpm.dataPageGashaTop.gashaListItem.First(i => i.gashaRareType == type).OnClickSingle();
			Assert.True(RunUntil(() => gpm.transitMode == confirm && gpm.isReady, 300));
			Assert.Contains("useJewelNum [label: " + price + " ", Screen());
			Assert.Contains("totalJewelNum [label: " + balance, Screen());
			Click("GashaPageManager." + start);
			Assert.True(RunUntil(() => EngineHost.FindActive<GashaResultPageManager>() != null, 600), "the draw never reached its result");
			EngineHost.Frames(60);
		}

		// The daily free draw costs nothing; back on the gacha, the list (built anew) no longer offers it that day. With
		// every draw ended, the gacha lists none.
		[Fact]
		public void DailyFreeDrawIsFreeOnceADay()
		{
			BootToHome();
			int units = Account()["u_chara"].Count();
			Draw(SelectGashaData.GashaType.DailyFree, TransitMode.Gasha_EventGashaConfirm, "OnClickGashaStart", "0");
			Assert.Equal(30u, Jewels(Account()));
			Assert.Equal(units + 1, Account()["u_chara"].Count());
			Assert.False(ed.isPlayFreeGasha(3));
			AssertNoErrors();

			GashaPageManager gpm = Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			Assert.True(RunUntil(() => gpm.dataPageGashaTop.gashaListItem.All(i => i.gashaRareType != SelectGashaData.GashaType.DailyFree), 30));

			// With every draw ended, the gacha opened from the footer lists none.
			BootWithData(dir => EditJson(dir, "startup.json", startUp =>
			{
				foreach (JValue end in startUp.Properties().Where(p => p.Name.StartsWith("m_gasha")).SelectMany(p => p.Value.SelectTokens("$..ed_date")))
				{
					end.Value = "2001-01-01T00:00:00";
				}
			}));
			BootToHome();
			Click("UIButtonMessage[footer/2].OnClick");
			gpm = Open<GashaPageManager>(TransitMode.Gasha_Top);
			EngineHost.Frames(60);
			Assert.Empty(gpm.dataPageGashaTop.gashaListItem);
			AssertNoErrors();
		}

		// The drawn unit's detail lays the unit's card effect (unit 1001 ships one, its first blend and its blur on) over
		// its card picture.
		[Fact]
		public void TheDrawnUnitsCardPictureGetsItsCardEffect()
		{
			BootWithData(dir => EditJson(dir, "startup.json",
				startUp => startUp["m_gasha_rare"]["1"]["chara_ids"] = new JArray(1001)));
			BootToHome();
			Draw(SelectGashaData.GashaType.Rare, TransitMode.Gasha_RareGashaConfirm, "OnClickGashaStart", "5");
			Click("DropViewController.OnClickDrop", "Drop_1001");
			Assert.True(RunUntil(() => Screen().Contains("cardTexture [texture: card_1001]\n            NT/NGUI/CustomEffectR [texture: UnityWhite]\n            NT/NGUI/CustomEffectG\n            NT/NGUI/CustomBlur [texture: UnityWhite]"), 60));
			AssertNoErrors();
		}

		// Friend draws spend friend points, ticket draws a ticket, a step-up draw its step's price; none spends jewels
		// but the step-up.
		[Fact]
		public void FriendTicketAndStepUpDrawsSpendTheirOwnCurrency()
		{
			BootToHome();
			Draw(SelectGashaData.GashaType.Friend, TransitMode.Gasha_FriendGashaConfirm, "OnClickFriendGashaStart", "200");
			Assert.Equal(1000u, (uint)Account()["u_status"]["friend_point"]);
			Assert.Equal(1000u, ed.getFriendPoint);
			Draw(SelectGashaData.GashaType.Ticket, TransitMode.Gasha_TicketGashaConfirm, "OnClickTicketGashaStart", "1");
			Assert.Equal(1u, (uint)Account()["u_g_ticket"]["1"]["g_ticket_num"]);
			Assert.Equal(30u, Jewels(Account()));
			Draw(SelectGashaData.GashaType.Stepup, TransitMode.Gasha_EventGashaConfirm, "OnClickGashaStart", "3");
			Draw(SelectGashaData.GashaType.Stepup, TransitMode.Gasha_EventGashaConfirm, "OnClickGashaStart", "5");
			Assert.Equal(22u, Jewels(Account()));
			Assert.Equal(22u, ed.getPlayerJewel);
			// Back on the list, the ticket row counts the ticket left and the step-up row prices the step reached.
			GashaPageManager gpm = Open<GashaPageManager>(SceneList.SceneGacha, TransitMode.Gasha_Top);
			Assert.Equal(new[] { "1 / 1", "8" }, new[] { SelectGashaData.GashaType.Ticket, SelectGashaData.GashaType.Stepup }
				.Select(type => gpm.dataPageGashaTop.gashaListItem.First(i => i.gashaRareType == type).singlePriceLabel.text));
			AssertNoErrors();
		}

		// Each draw's result closes back to the gacha (its confirm, for the next draw), the second as the first.
		[Fact]
		public void TwoDrawsInARowEachCloseBackToTheGacha()
		{
			BootToHome();
			for (int i = 0; i < 2; i++)
			{
				Draw(SelectGashaData.GashaType.Rare, TransitMode.Gasha_RareGashaConfirm, "OnClickGashaStart", "5");
				Click("DropViewController.Close");
				Open<GashaPageManager>(TransitMode.Gasha_RareGashaConfirm);
			}
			AssertNoErrors();
		}

		// The store stand-in answers unpaid: the game tells the player the purchase was cancelled and no jewel
		// is granted. Only when the test's own call makes the store pay does the server grant the pack.
		[Fact]
		public void JewelPurchaseIsRefusedUnpaidAndGrantedOnlyWhenTheStorePays()
		{
			GameApi.Call("TutorialGasha", new JObject { ["gasha_id"] = 5 });
			BootToHome();
			um.ToJewelPurchase();
			EnterBirthday("19900101");
			Click("PurchasePageManager.OnClickAgeReconfirmOk");
			Assert.True(RunUntil(() => Ppm().rootPageAgeRegistryComplete.activeSelf, 30));
			Click("PurchasePageManager.OnClickAgeRegistryCompleteOk");
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().Any(i => i.jewel != null), 300), "the jewel packs never showed");
			JewellPurchaseListItem pack = UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().First(i => i.jewel != null && i.jewel.product.productId == "jewel_005").item;
			// The tutorial just ended: both starter packs are offered, counting down the three days.
			Assert.Equal(new[] { "jewel_rookie", "jewel_rookie2" }, Packs().Where(p => p.StartsWith("jewel_rookie")));
			Assert.Equal("2d 23h left", EngineHost.FindActive<RookieProductObject>().timerLabel.text);
			Assert.Equal("2d 23h left", EngineHost.FindActive<RookieProductTimer>().timerLabel.text);
			AssertNoErrors();

			pack.OnClickSelectPurchase();
			EngineHost.Frames(5);

			Assert.StartsWith("Purchase Cancelled:", Dialog());
			Assert.Equal(30u, Jewels(Account()));
			Assert.Equal(30u, ed.getPlayerJewel);

			Prime31.IAP.ProductManager.standInPaymentSucceeds = true;
			try
			{
				Click("CommonPageManager.OnClickConfirmDialogWindow");
				Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().Any(i => i.jewel != null), 300));
				pack.OnClickSelectPurchase();
				EngineHost.Frames(5);
				Assert.Equal(35u, Jewels(Account()));
				Click("CommonPageManager.OnClickConfirmDialogWindow");
				Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().Any(i => i.jewel != null), 300));
				UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().First(i => i.jewel != null && i.jewel.product.productId == "jewel_rookie").item.OnClickSelectPurchase();
				EngineHost.Frames(5);
				Click("CommonPageManager.OnClickConfirmDialogWindow");
			}
			finally
			{
				Prime31.IAP.ProductManager.standInPaymentSucceeds = false;
			}
			Assert.Equal(65u, Jewels(Account()));
			Assert.Equal(65u, ed.getPlayerJewel);
			// The bought starter pack is gone; the other is still offered.
			Assert.True(RunUntil(() => !Packs().Contains("jewel_rookie"), 300), "the bought starter pack is still offered");
			Assert.Contains("jewel_rookie2", Packs());
		}

		// An unpaid purchase ends on its notice with no connecting overlay left: the next draw reaches the server.
		[Fact]
		public void UnpaidPurchaseLeavesNoConnectingOverlayAndTheNextDrawReachesTheServer()
		{
			BootToHome();
			um.ToJewelPurchase();
			EnterBirthday("19900101");
			Click("PurchasePageManager.OnClickAgeReconfirmOk");
			Assert.True(RunUntil(() => Ppm().rootPageAgeRegistryComplete.activeSelf, 30));
			Click("PurchasePageManager.OnClickAgeRegistryCompleteOk");
			Assert.True(RunUntil(() => Packs().Length != 0, 300), "the jewel packs never showed");
			UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().First(i => i.jewel != null).item.OnClickSelectPurchase();
			EngineHost.Frames(5);
			Assert.StartsWith("Purchase Cancelled:", Dialog());
			Assert.False(cm.pageManager.pageConnecting.isOn);
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			Open<ShopPageManager>(TransitMode.Shop_MenuTop);

			int units = Account()["u_chara"].Count();
			Draw(SelectGashaData.GashaType.Rare, TransitMode.Gasha_RareGashaConfirm, "OnClickGashaStart", "5");
			Assert.Equal(units + 1, Account()["u_chara"].Count());
			// The packs' black frame stays with the packs: the present box opened after has the plain one.
			Click("UIButtonMessage[footer/0].OnClick");
			Assert.True(RunUntil(() => EngineHost.FindActive<HomeManager>() != null, 300));
			Assert.Equal(new[] { "present_frame" }, OpenPresentBox().scrollList.table.GetComponentsInChildren<PresentIconBase>().Select(i => i.frameSprite.spriteName).Distinct());
			AssertNoErrors();
		}

		static string[] Packs()
		{
			return UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().Where(i => i.jewel != null).Select(i => i.jewel.product.productId).ToArray();
		}

		static PurchasePageManager Ppm()
		{
			return SingleObject<PurchaseManager>.instance.ppm;
		}

		// Types a birthday into the age entry (once it shows) and presses its OK.
		void EnterBirthday(string date)
		{
			Assert.True(RunUntil(() => Ppm().rootPageAgeConfirm.activeSelf, 300), "the age entry never showed");
			Ppm().inputBirthday.value = date;
			Click("PurchasePageManager.OnClickAgeConfirmOk");
		}

		// No purchase before an age: a date that is no date (or lies ahead) is refused; under twenty the
		// jewel packs wait for a parent's consent, and the age is kept so the next purchase skips the entry.
		[Fact]
		public void AgeEntryRefusesBadDatesAndAsksUnderTwentiesForParentalConsent()
		{
			BootToHome();
			um.ToJewelPurchase();
			foreach (string bad in new[] { "20010229", "1990011", TimeUtility.GetNow().AddDays(1).ToString("yyyyMMdd") })
			{
				EnterBirthday(bad);
				Assert.True(RunUntil(() => Ppm().rootPageAgeError.activeSelf, 30), bad + " was not refused");
				Click("PurchasePageManager.OnClickAgeReenter");
			}
			Assert.Equal(ExternalData.BirthdayCondition.None, ed.getBirthdayCondition);

			EnterBirthday(TimeUtility.GetNow().AddYears(-20).AddDays(1).ToString("yyyyMMdd"));
			Assert.True(RunUntil(() => Ppm().rootPageAgeReconfirm.activeSelf, 30));
			Click("PurchasePageManager.OnClickAgeReconfirmOk");
			Click("PurchasePageManager.OnClickAgeRegistryCompleteOk");
			Assert.True(RunUntil(() => Ppm().rootPageParentAgreePaymentConfirm.activeSelf, 30), "no parental consent asked");
			Assert.Equal(19u, ed.getPlayerAge);

			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			Assert.True(RunUntil(() => EngineHost.FindActive<HomeManager>() != null, 300));
			um.ToJewelPurchase();
			Assert.True(RunUntil(() => sm.nowScene.scene == "SceneShop" && (TransitMode)sm.nowScene.to == TransitMode.Shop_ParentAgreePaymentConfirm, 300), "the kept age was not used");
			AssertNoErrors();
			Click("PurchasePageManager.OnClickParentAgreePaymentConfirmOk");
			Assert.True(RunUntil(() => Ppm().rootPageJewellPurchase.activeSelf, 30));
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<InfiniteScrollJewellPurchaseListItem>().Any(i => i.jewel != null), 300), "the jewel packs never showed");
			AssertNoErrors();
		}

		[Fact]
		public void StaminaRefillFillsStaminaForAJewelAndIsNotOfferedWhenFull()
		{
			BootToHome();
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.RecoverStamina);
			Assert.True(RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_FrameWindow, 300), "the refill was never offered");

			Click("CommonPageManager.OnClickFrameWindowYes");
			EngineHost.Frames(5);

			JObject server = Account();
			Assert.Equal(44u, (uint)server["u_status"]["stamina"]);
			Assert.Equal(29u, Jewels(server));
			Assert.Equal(44u, ed.getStamina);
			Assert.Equal("Restore Stamina: " + ed.GetLanguageData(LanguageConfig.CommonManager.Stamina_Recovery_Message), Dialog());

			Click("CommonPageManager.OnClickConfirmDialogWindow");
			EngineHost.Frames(5);
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.RecoverStamina);
			Assert.True(RunUntil(() => Dialog() != null, 300));
			Assert.Equal("Restore Stamina: " + ed.GetLanguageData(LanguageConfig.CommonManager.Stamina_MaxMessage), Dialog());
			Assert.Equal(29u, Jewels(Account()));
			AssertNoErrors();
		}

		// The shared count window, left from the unit list's expansion at 2, asks the friend list's from 1.
		[Fact]
		public void FriendListExpansionWidensTheAccountsFriendList()
		{
			BootToHome();
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.UnitListExtend);
			Assert.True(RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_MultiselectWindow, 300));
			EngineHost.Frames(5);
			Click("MultiSelectCounter.IncreaseCnt");
			EngineHost.Frames(5);
			cm.pageManager.rootPageMultiSelectWindow.GetComponentsInChildren<CommonButton>()[0].OnClick();
			EngineHost.Frames(5);
			um.OnClickSelectShopMenu((int)UIManager.ShopMenuType.FriendListExtend);
			Assert.True(RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_MultiselectWindow, 300), "the count was never asked");
			EngineHost.Frames(5);
			Assert.Contains("bodyLabel [label: Use 1 jewel(s) to expand your friend list from 20 to 25.]", Screen());
			cm.pageManager.rootPageMultiSelectWindow.GetComponentsInChildren<CommonButton>()[1].OnClick();
			Assert.True(RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_FrameWindow, 300), "the expansion was never confirmed");
			Click("CommonPageManager.OnClickFrameWindowYes");
			Assert.True(RunUntil(() => Dialog() != null, 60));

			Assert.Equal(25u, (uint)Account()["u_status"]["friend_max"]);
			Assert.Equal(25u, ed.getFriendListMax);
			Assert.EndsWith(": " + string.Format(ed.GetLanguageData("dialog_ShopFriendListApply_body"), 25), Dialog());
			AssertNoErrors();
		}

		[Fact]
		public void FriendRequestIsSentOnceAndASecondOneIsToldAlreadyAsked()
		{
			BootToHome();
			FriendPageManager fpm = Open<FriendPageManager>(SceneList.SceneFriend, TransitMode.Friend_Top);
			Net.FriendData other = new Net.FriendData { player_id = 200002, player_name = "Sayaka" };

			fpm.OnClickFriendRequest(other);
			EngineHost.Frames(5);
			Assert.Equal("Friend Request: A friend request was sent to Sayaka.", Dialog());
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			EngineHost.Frames(5);
			Assert.Equal(2, nm.friendListData.friend_list["200002"].friend_status);

			fpm.OnClickFriendRequest(other);
			EngineHost.Frames(5);
			Assert.StartsWith("Friend Request: A friend request has already been sent", Dialog());
			Assert.Equal(SceneList.SceneFriend.ToString(), sm.nowScene.scene);
			AssertNoErrors();
		}

		// Alone in the lobby, the search runs out and the game's CPU fallback starts the battle against the player's own
		// league team; played with auto to its end, the result reaches the server, and the result page leads back to
		// the league top, which shows the new points. The room offered first outlasts the connect time-out (30 s): giving
		// it up for the guest phase is no lost connection. The win's new title (1 -> 2) has another frame: the home opens
		// the frame window once, which League and Back before it (also on a second start) never opened.
		[Fact]
		public void LeagueBattleAgainstTheCpuFallbackEndsWithItsResultOnTheServer()
		{
			BootWithData(dir => EditJson(dir, "dl/master/playerparaminfo.json", info =>
				info["league"] = new JObject { ["leagueMatchingTime"] = 40, ["leagueMatchingHostPhaseInterval_min"] = 31, ["leagueMatchingHostPhaseInterval_max"] = 31,
					["leagueMatchingGuestPhaseInterval_min"] = 3, ["leagueMatchingGuestPhaseInterval_max"] = 6 }));
			BootToHome();
			// League and Back: the home opens no frame window for the first frame (from 0), nor on a second start.
			bool LeagueAndBackShowsTheFrameWindow()
			{
				Click("HomeListItemLeague.OnClickLeague");
				Open<LeaguePageManager>(TransitMode.League_Top, 600);
				Click("SceneLabelContents.OnClickBackButton");
				return RunUntil(() => Screen().Contains("bodyLabel [label: Your frame has changed.]"), 100);
			}
			Assert.False(LeagueAndBackShowsTheFrameWindow());
			PlayerHost.Shutdown();
			PlayerHost.Boot();
			BootToHome();
			Assert.False(LeagueAndBackShowsTheFrameWindow());
			Click("HomeListItemLeague.OnClickLeague");
			Open<LeaguePageManager>(TransitMode.League_Top, 600);
			EngineHost.Frames(5);
			Assert.Contains("currentPoint [label: 95 pt]", Screen());
			JToken before = Account()["u_rtpvp2"];

			EngineHost.FindActive<LeaguePageManager>().OnClickMatching_MatchingButton(null);
			// The matching page plays the own team's intro, then both players and the VS before the battle.
			Assert.True(RunUntil(() => EngineHost.FindActive<LeagueMatchingPlayer>() != null && EngineHost.FindActive<LeagueMatchingPlayer>().IsFinished(), 300), "no own team intro");
			LeagueMatchingVS vs = null;
			Assert.True(RunUntil(() => (vs = EngineHost.FindActive<LeagueMatchingVS>()) != null && vs.vsAnchor.gameObject.activeSelf, 3000), "no VS intro");
			Assert.True(vs.otherPlayer.anchor.gameObject.activeSelf, "the opponent's panel is hidden");
			Assert.Equal(new[] { ed.myLeagueTeam.playerName, "CPU" }, new[] { vs.myPlayer.playerNameLabel.text, vs.otherPlayer.playerNameLabel.text });
			Assert.Null(EngineHost.FindActive<BattlePageManager>());
			Assert.True(RunUntil(Shown<BattlePageManager>, 3000), "the league never started a battle");
			Assert.True(um.isStartMatchingCpu);
			Assert.Equal(ExternalData.LeagueCpuPlayerId, ed.otherLeagueTeam.playerID);
			Assert.Equal(GameConfig.BattleMode.League, ed.battleMode);
			string[] field = Screen().Split('\n').Select(l => l.Trim()).ToArray();
			Assert.All(ed.otherLeagueTeam.teamCharacters.Take(3), c => Assert.Contains("Enemy_" + c.chara_id, field));
			// The season's rule (damage up by half for every unit) reaches the opponent's units.
			Assert.Equal(11u, ed.selectedSeasonId);
			Assert.All(GameManager.instance.GetEmUnits(), u => Assert.Equal(1.5f, u.atkRate, 4));

			Click("BattlePageManager.OnClickAuto");
			Assert.True(RunUntil(Shown<LeagueResultPageManager>, 3000), "the league battle never reached its result");
			EngineHost.Frames(30);
			JToken after = Account()["u_rtpvp2"];
			Assert.Equal((uint)before["ranking_pt"] + 30, (uint)after["ranking_pt"]);
			Assert.Equal((uint)before["win_count"] + 1, (uint)after["win_count"]);
			Assert.Contains("issueLine [sprite: 08_winfude]", Screen());
			Assert.Contains("getExpLabel [label: +20]", Screen());
			Assert.Equal(new[] { "League Points: 95 pt → 105 pt", "Title: Genin → Chunin" },
				EngineHost.FindActive<LeagueResultPageManager>().detailGrid.GetComponentsInChildren<LeagueResultDetailItem>().Select(d => d.titleLabel.text + ": " + d.valueLabel.text));

			Click("LeagueResultPageManager.OnClickNext");
			Open<LeaguePageManager>(TransitMode.League_Top, 600);
			EngineHost.Frames(5);
			Assert.Contains("currentPoint [label: 105 pt]", Screen());
			// The title's rise (1 -> 2) moved the frame (1 -> 2): back at the home its window opens, once.
			Click("SceneLabelContents.OnClickBackButton");
			Assert.True(RunUntil(() => Screen().Contains("bodyLabel [label: Your frame has changed.]"), 100), "no frame window");
			Click("CommonPageManager.OnClickFrameWindowYes");
			Assert.False(LeagueAndBackShowsTheFrameWindow());
			// A new start goes to the home: the league's save of its teams is no battle left midway.
			PlayerHost.Shutdown();
			PlayerHost.Boot();
			BootToHome();
			// Once the league's period has ended (as a league result's Next finds it), its top runs with no season open.
			ed.schedule.league.Clear();
			Open<LeaguePageManager>(SceneList.SceneLeague, TransitMode.League_Top);
			EngineHost.Frames(200);
			AssertNoErrors();
		}

		// The record menu's season list shows the server's log of the player's past cycles; the world ranking lists
		// the server's players and the player by league points, each row with its player's title and title points, the
		// player's row with his leader; a player's team detail leaves the account's friend list (loaded first) as it is.
		[Fact]
		public void LeagueSeasonRecordsAndWorldRankingListTheServersRows()
		{
			BootToHome();
			Open<FriendPageManager>(SceneList.SceneFriend, TransitMode.Friend_Top);
			LeaguePageManager lgpm = Open<LeaguePageManager>(SceneList.SceneLeague, TransitMode.League_Top);

			Click("LeaguePageManager.OnClickMenuRecord");
			Click("LeaguePageManager.OnClickRecordSeason");
			EngineHost.Frames(5);
			Assert.Equal(new[] { "Season 2", "Season 1" }, lgpm.dataPageLeagueRecordSeason.scrollList.GetComponentsInChildren<LeagueSeasonRecordItem>().Select(r => r.nameValueLabel.text));
			// A season's My Record shows its prelim and final; Back leaves the list of both seasons as it was.
			Click("InfiniteScrollLeagueSeasonRecordListItem[1].OnClickMyRecordButtonCallback");
			EngineHost.Frames(5);
			Assert.Contains("rankLabel [label: Rank 6]", Screen());
			Click("SceneLabelContents.OnClickBackButton");
			Open<LeaguePageManager>(TransitMode.League_RecordSeason);
			Assert.Equal(new[] { "Season 2", "Season 1" }, lgpm.dataPageLeagueRecordSeason.scrollList
				.GetComponentsInChildren<LeagueSeasonRecordItem>().Select(r => r.nameValueLabel.text));

			Click("LeaguePageManager.OnClickMenuRanking");
			Click("LeaguePageManager.OnClickSelectRanking_World");
			EngineHost.Frames(5);
			LeagueRankingItem[] rows = lgpm.dataPageLeagueRanking.scrollList.GetComponentsInChildren<LeagueRankingItem>().OrderBy(r => r.rankLabel.text).ToArray();
			Assert.Equal(new[] { "Kaito 1800", "Garan 1600", "Shinobi 1500", "Sayaka 1300" }, rows.Select(r => r.nameLabel.text + " " + r.playerRankPointLabel.text));
			Assert.Equal(new[] { "Chunin 150", "Genin 80", "Genin 95", "Genin 40" }, rows.Select(r => r.GetComponentInChildren<LeagueLeaguePlate>().titleLabel.text + " " + r.titlePointLabel.text));
			Assert.Contains("card_1001", rows[2].GetComponentsInChildren<UITexture>().Where(t => t.mainTexture != null).Select(t => t.mainTexture.name));
			// A row's team detail shows the player as the server's detail gives him.
			TransitMode ranking = lgpm.transitMode;
			rows[0].OnClickTeamDetail();
			EngineHost.Frames(5);
			Assert.Equal("Kaito B200001", lgpm.teamDetail.userNameLabel.text + " " + lgpm.teamDetail.userIdLabel.text);
			// Back on the ranking (as the back key goes), Sayaka, no friend, is offered a request; Kaito (200001) stays a friend.
			sm.TransitTo(ranking);
			rows[3].OnClickTeamDetail();
			EngineHost.Frames(5);
			Assert.True(lgpm.teamDetail.requestButton.activeSelf);
			Assert.Contains("200001", nm.friendListData.friend_list.Keys);
			AssertNoErrors();
		}

		// The title rewards name each reward by its kind, as its icon shows it.
		[Fact]
		public void LeagueTitleRewardsNameTheirRewardsByKind()
		{
			BootToHome();
			Click("HomeListItemLeague.OnClickLeague");
			LeaguePageManager lgpm = Open<LeaguePageManager>(TransitMode.League_Top, 600);
			Click("LeaguePageManager.OnClickMenuReward");
			Click("LeaguePageManager.OnClickSelectReward_Title");
			EngineHost.Frames(5);
			LeagueRewardItem genin = lgpm.dataPageLeagueRewardTitle.scrollList.GetComponentsInChildren<LeagueRewardItem>().First(r => r.rewardValue.text == "Genin");
			Assert.Equal("Coins x1000", genin.rewardItemName[0].text);
			AssertNoErrors();
		}

		// A wrong room code is refused with the game's message; as the host the game opens a room with a code, the
		// second device joins it, and the battle against its team reaches the friend battle's result.
		[Fact]
		public void LeagueFriendBattleAsHostWithTheSecondDeviceReachesItsResultAndAWrongCodeIsRefused()
		{
			BootToHome();
			Click("HomeListItemLeague.OnClickLeague");
			LeaguePageManager lgpm = Open<LeaguePageManager>(TransitMode.League_Top, 600);
			Click("LeagueFriendBattleButton.OnClickFriendBattleButton");
			lgpm.dataPageLeagueSelectFriendBattle.codeInput.value = "1199999";
			Click("LeaguePageManager.OnClickSelectFriendBattle_Guest");
			Assert.True(RunUntil(() => Screen().Contains("bodyLabel [label: The room does not exist.]"), 300),
				"no room-does-not-exist refusal");
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			Assert.True(RunUntil(() => lgpm.transitMode == TransitMode.League_SelectFriendBattle, 60), "the refused guest stayed in the room page");

			Click("LeagueFriendBattleButton.OnClickFriendBattleButton");
			Click("LeaguePageManager.OnClickSelectFriendBattle_Host");
			Assert.True(RunUntil(() => lgpm.dataPageLeagueMatchingFriendBattle.passLabel.text.Length == 7, 300), "no room code");
			Assert.Contains("tips [label: Tell your friend the room code and wait for them to join.]", Screen());
			PlayerHost.SecondDevice(false);
			Assert.True(RunUntil(() => lgpm.dataPageLeagueMatchingFriendBattle.startButtonCollider.enabled, 300), "the guest never got ready");
			Click("LeaguePageManager.OnClickMatchingFriendBattle_StartButton");
			FriendBattleAgainstKaitoReachesItsResult();
		}

		// A co-op guest searching for any room finds none after the retries, is told no mission is recruiting, and
		// stops connecting.
		[Fact]
		public void MultiGuestWhoFindsNoRoomIsRefused()
		{
			BootToHome();
			um.SetSelectMissionData(100101);
			Click("UIManager.OnClickMultiGuestMode");
			Assert.True(RunUntil(Shown<LocationPageManager>, 300));
			Click("LocationPageManager.OnClickStandbyOk");
			Assert.True(RunUntil(() => Screen().Contains("bodyLabel [label: No missions are recruiting now.]"), 300),
				"no no-mission-recruiting dialog");
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			Assert.False(cm.pageManager.pageConnecting.isOn);
			Assert.Equal(ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected,
				SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.CurrentClientState);
			AssertNoErrors();
		}

		// As the guest the game enters the code of the second device's room and plays the friend battle to its result.
		[Fact]
		public void LeagueFriendBattleAsGuestJoinsTheSecondDevicesRoomByItsCode()
		{
			BootToHome();
			Click("HomeListItemLeague.OnClickLeague");
			LeaguePageManager lgpm = Open<LeaguePageManager>(TransitMode.League_Top, 600);
			Click("LeagueFriendBattleButton.OnClickFriendBattleButton");
			string code = PlayerHost.Execute("device host").Substring("room code: ".Length);
			lgpm.dataPageLeagueSelectFriendBattle.codeInput.value = code;
			Click("LeaguePageManager.OnClickSelectFriendBattle_Guest");
			FriendBattleAgainstKaitoReachesItsResult();
		}

		// The friend battle against the second device's player (Kaito), in auto: won, or lost (the continue declined),
		// its result.
		void FriendBattleAgainstKaitoReachesItsResult()
		{
			Assert.True(RunUntil(Shown<BattlePageManager>, 3000), "no friend battle");
			Assert.Equal("Kaito", ed.otherLeagueTeam.playerName);
			Click("BattlePageManager.OnClickAuto");
			Func<bool> result = Shown<LeagueResultPageManager>;
			Assert.True(RunUntil(() => result() || sm.nowScene.to == (uint)TransitMode.Battle_ContinueConfirm, 3000), "no end of the friend battle");
			if (!result())
			{
				Click("BattlePageManager.OnClickContineConfirmNo");
				Assert.True(RunUntil(result, 3000), "no friend battle result");
			}
			Assert.Equal(TransitMode.LeagueResult_FriendBattle, (TransitMode)sm.nowScene.to);
			AssertNoErrors();
		}

		// The friend search refuses an id no player has; a player found by his id shows with a request button, whose
		// request reaches the server; after its notice the request list shows, and one Back reaches the friend menu.
		[Fact]
		public void APlayerFoundByHisIdCanBeSentAFriendRequest()
		{
			BootToHome();
			Open<FriendPageManager>(SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top);
			um.OnClickSelectFriendMenu((int)UIManager.FriendMenuType.SerchFriend);
			FriendPageManager fpm = Open<FriendPageManager>(TransitMode.Friend_SearchFriend);
			fpm.searchIdInput.value = "B999999";
			Click("FriendPageManager.OnClickSearchFriend");
			EngineHost.Frames(5);
			Assert.Equal("Confirm: No player has this ID.", Dialog());
			Click("CommonPageManager.OnClickConfirmDialogWindow");

			fpm.searchIdInput.value = "B200002";
			Click("FriendPageManager.OnClickSearchFriend");
			EngineHost.Frames(5);
			Assert.Equal("Sayaka", fpm.friendDetail.userNameLabel.text);
			Assert.True(fpm.friendDetail.requestButton.activeInHierarchy);
			Click("LeagueFriendDetail.OnClickFriendRequest");
			EngineHost.Frames(5);
			Assert.Equal(2, (int)GameApi.Call("FriendList", new JObject())["friend_list"]["200002"]["friend_status"]);
			Click("CommonPageManager.OnClickConfirmDialogWindow");
			Open<FriendPageManager>(TransitMode.Friend_Top_Request);
			Click("SceneLabelContents.OnClickBackButton");
			Open<FriendPageManager>(TransitMode.Friend_Menu_Top);
			AssertNoErrors();
		}

		// A friend's star is kept by the server: it is still on when the list is opened again; Back from his detail
		// returns to the list.
		[Fact]
		public void AFavouriteFriendStaysOnWhenTheListIsOpenedAgain()
		{
			BootToHome();
			FriendPageManager fpm = Open<FriendPageManager>(SceneList.SceneFriend, TransitMode.Friend_Top);
			Click("FriendListItem.OnClickSelectFriend");
			SceneLabelContents header = EngineHost.FindActive<SceneLabelContents>();
			Assert.Equal(("Player Details", true), (header.label.text, header.isBackButton));
			Click("LeagueFriendDetail.OnClickFriendFavorite");
			EngineHost.Frames(5);
			Click("SceneLabelContents.OnClickBackButton");
			Open<FriendPageManager>(TransitMode.Friend_Top);

			Open<HomeManager>(SceneList.SceneHome, TransitMode.Home_Home);
			Open<FriendPageManager>(SceneList.SceneFriend, TransitMode.Friend_Top);
			Click("FriendListItem.OnClickSelectFriend");
			EngineHost.Frames(5);
			Assert.Equal("Kaito", fpm.friendDetail.userNameLabel.text);
			Assert.Equal("favo_friend_icon_on", fpm.friendDetail.userFavoriteSprite.spriteName);
			AssertNoErrors();
		}
	}
}
