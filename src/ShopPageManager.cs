/*
 * Builds the shop scene's screens as PageBase objects under one ManagerPageBase. Each page is
 * bound to a scene Transform and registered only after shared initialization has finished. Each
 * page reports through isOnTransitMode which TransitMode values it answers to. In Update it acts
 * only when isOnChanged and isOn are both true, usually by opening a dialog whose callbacks move
 * on with TransitTo or reload the shop scene with LoadScene. Purchase flows (stamina, arena
 * points, unit and friend list size) go from a confirm dialog to a jewel check, then a network
 * request, then a result dialog chosen by the returned status code; a Conflict status reloads the
 * boot scene. The menu top page watches a limited-sale expiry and stock count, and when either
 * runs out it goes through a reload page that resets the list and returns to a stored mode.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Net;

public class ShopPageManager : ManagerPageBase
{
	/// <summary>
	/// Wraps the scroll list so it can be assigned in the Unity inspector through dataPageShopMenu.
	/// Both the menu top page and the reload page reach the same list through this object.
	/// </summary>
	[System.Serializable]
	public class DataPageShopMenu
	{
        public InfiniteScrollShopMenuList list;
	}

	/// <summary>
	/// Read by nested pages through spm.dataPageShopMenu, so this must be set in the inspector
	/// before either menu page becomes active.
	/// </summary>
	public DataPageShopMenu dataPageShopMenu;

	/// <summary>
	/// Each root is handed to one page constructor in Start; rootPageRecoverArenaPointJewelError is
	/// passed to two of them.
	/// </summary>
	public Transform rootPageShopMenuTop;
    public Transform rootPageParentAgreePaymentConfirm;
    public Transform rootPageCheckJewellPurchase;
    public Transform rootPageJewellPurchase;
    public Transform rootPageAgeConfirm;
    public Transform rootPageAgeReconfirm;
    public Transform rootPageAgeError;
    public Transform rootPageAgeRegistryComplete;
	public Transform rootPageRecoverStamina;
    public Transform rootPageUnitListExtend;
    public Transform rootPageFriendListExtend;
    public Transform rootPageRecoverArenaPoint;
	public Transform rootPageRecoverStaminaJewelError;
    public Transform rootPageUnitListExtendJewelError;
    public Transform rootPageFriendListExtendJewelError;
    public Transform rootPageRecoverArenaPointJewelError;
    public Transform rootPageUnitListExtendConfirm;
    public Transform rootPageFriendListExtendConfirm;

    /// <summary>
    /// Runs as a Unity coroutine. It polls once per frame until SceneManager.isInitializeCommon is
    /// true, then registers every page, then fades the scene. The first transit and isReady both
    /// happen inside the fade callback, so Update does nothing until the fade has finished and a
    /// page has been chosen.
    /// </summary>
    public IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon) {
			yield return null;
		}

		pages.AddPage(new PageShopMenuTop(this, rootPageShopMenuTop));
        pages.AddPage(new PageParentAgreePaymentConfirm(this, rootPageParentAgreePaymentConfirm));
        pages.AddPage(new PageCheckJewellPurchase(this, rootPageCheckJewellPurchase));
        pages.AddPage(new PageJewellPurchase(this, rootPageJewellPurchase));
        pages.AddPage(new PageAgeConfirm(this, rootPageAgeConfirm));
        pages.AddPage(new PageAgeReconfirm(this, rootPageAgeReconfirm));
        pages.AddPage(new PageAgeError(this, rootPageAgeError));
        pages.AddPage(new PageAgeRegistryComplete(this, rootPageAgeRegistryComplete));
		pages.AddPage(new PageRecoverStamina(this, rootPageRecoverStamina));
        pages.AddPage(new PageUnitListExtend(this, rootPageUnitListExtend));
        pages.AddPage(new PageFriendListExtend(this, rootPageFriendListExtend));
        pages.AddPage(new PageRecoverArenaPoint(this, rootPageRecoverArenaPoint));
		pages.AddPage(new PageRecoverStaminaJewelError(this, rootPageRecoverStaminaJewelError));
        pages.AddPage(new PageUnitListExtendJewelError(this, rootPageUnitListExtendJewelError));
        pages.AddPage(new PageFriendListExtendJewelError(this, rootPageFriendListExtendJewelError));
        pages.AddPage(new PageRecoverArenaPointJewelError(this, rootPageRecoverArenaPointJewelError));
        pages.AddPage(new PageUnitListExtendConfirm(this, rootPageUnitListExtendConfirm));
        pages.AddPage(new PageFriendListExtendConfirm(this, rootPageFriendListExtendConfirm));
        // The reload page is also kept in pageShopMenuTopReload so that ShopMenuTopReload can
        // reach it without looking it up in pages.
        pages.AddPage(pageShopMenuTopReload = new PageShopMenuTopReload(this, rootPageRecoverArenaPointJewelError));

        // The start mode comes from CheckStartTransitMode, with Shop_MenuTop and ed.transitParam
        // as inputs.
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.Shop_MenuTop, ed.transitParam));
            isReady = true;
        });
	}

    /// <summary>
    /// Repeats Start's fade and first transit when the component is enabled after shared
    /// initialization is done. While isInitializeCommon is still false it does nothing and leaves
    /// the entry to Start's polling loop.
    /// </summary>
    void OnEnable()
    {
        if (SceneManager.isInitializeCommon) {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.Shop_MenuTop, ed.transitParam));
                isReady = true;
            });
        }
    }

	/// <summary>
	/// Registers this manager for SceneList.SceneShop after the base setup has run.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();

		SetParam (SceneList.SceneShop);
	}

	/// <summary>
	/// Holds back every page update until isReady is set in a fade callback, so no page reacts
	/// before the first TransitPage.
	/// </summary>
	protected override void Update ()
	{
		if (!isReady) {
			return;
		}

		base.Update();
	}

	/// <summary>
	/// Answers only to Shop_ParentAgreePaymentConfirm and, when switched on, hands off to
	/// pm.ppm.OpenParentAgreePaymentConfirm.
	/// </summary>
	[System.Serializable]
	public class PageParentAgreePaymentConfirm : PageBase
	{
		public PageParentAgreePaymentConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			// The open call runs only when both isOnChanged and isOn are true, not on every frame
			// the page is active.
			if (isOnChanged && isOn)
			{
				this.pm.ppm.OpenParentAgreePaymentConfirm();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_ParentAgreePaymentConfirm == transitMode);
		}

		/// <summary>
		/// Reloads the whole shop scene with this mode rather than calling TransitTo, so entry goes
		/// through Start or OnEnable and CheckStartTransitMode again.
		/// </summary>
		public void Open()
		{
			this.mpb.sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_ParentAgreePaymentConfirm);
		}
	}

	/// <summary>
	/// Answers to Shop_CheckJewellPurchase and passes control to the UIManager singleton's jewel
	/// purchase screen.
	/// </summary>
	[System.Serializable]
	public class PageCheckJewellPurchase : PageBase
	{
		public PageCheckJewellPurchase (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}


		public override void Update()
		{
			base.Update();
			
			// The UIManager instance is fetched through SingleObject each time rather than stored.
			if (isOnChanged && isOn)
			{
				SingleObject<UIManager>.instance.ToJewelPurchase ();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (transitMode == TransitMode.Shop_CheckJewellPurchase);
		}

		/// <summary>
		/// Switches mode within the loaded scene; unlike the parent-consent page, this does not
		/// reload it.
		/// </summary>
		public void Open()
		{
			this.mpb.sm.TransitTo (TransitMode.Shop_CheckJewellPurchase);
		}
	}

	/// <summary>
	/// Answers to Shop_JewellPurchase and opens the jewel purchase view through the PurchaseManager
	/// singleton's ppm member.
	/// </summary>
	[System.Serializable]
	public class PageJewellPurchase : PageBase
	{
		public PageJewellPurchase (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			// PurchaseManager is fetched through SingleObject each time this runs, not through the
			// pm field used by the age pages.
			if (isOnChanged && isOn)
			{
				SingleObject<PurchaseManager>.instance.ppm.OpenJewelPurchase ();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (transitMode == TransitMode.Shop_JewellPurchase);
		}

		public void Open()
		{
			this.mpb.sm.TransitTo (TransitMode.Shop_JewellPurchase);
		}
	}

	/// <summary>
	/// Answers to Shop_AgeConfirm and opens the age confirm view through the PurchaseManager
	/// singleton.
	/// </summary>
	[System.Serializable]
	public class PageAgeConfirm : PageBase
	{
		public PageAgeConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				SingleObject<PurchaseManager>.instance.ppm.OpenAgeConfirm ();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_AgeConfirm == transitMode);
		}

		public void Open()
		{
			this.mpb.sm.TransitTo (TransitMode.Shop_AgeConfirm);
		}
	}

	/// <summary>
	/// Answers to Shop_AgeReconfirm and opens the matching view through pm.ppm when switched on.
	/// </summary>
	[System.Serializable]
	public class PageAgeReconfirm : PageBase
	{
		public PageAgeReconfirm (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
                pm.ppm.OpenAgeReconfirm();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_AgeReconfirm == transitMode);
		}

		public void Open()
		{
			this.spm.sm.TransitTo (TransitMode.Shop_AgeReconfirm);
		}
	}

	/// <summary>
	/// Answers to Shop_AgeError and opens the age error view through pm.ppm when switched on.
	/// </summary>
	[System.Serializable]
	public class PageAgeError : PageBase
	{
		public PageAgeError (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				pm.ppm.OpenAgeError();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_AgeError == transitMode);
		}

		public void Open()
		{
			this.spm.sm.TransitTo (TransitMode.Shop_AgeError);
		}
	}

	/// <summary>
	/// Answers to Shop_AgeRegistryComplete. Its Open reloads the shop scene with that mode, the
	/// same way the parent-consent page does.
	/// </summary>
	public class PageAgeRegistryComplete : PageBase
	{
		public PageAgeRegistryComplete (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				pm.ppm.OpenAgeRegistryComplete();
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_AgeRegistryComplete == transitMode);
		}

		public void Open()
		{
			this.mpb.sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_AgeRegistryComplete);
		}
	}

	/// <summary>
	/// The shop menu list page. Start works out whether a limited sale is live, Update fills the
	/// list once and then watches for the sale to end, and End hides the scroll bar.
	/// </summary>
	[System.Serializable]
	public class PageShopMenuTop : PageBase
	{
        /// <summary>
        /// The latest expiry among open limited groups that still have stock. It starts at the
        /// current time, so if no group qualifies it stays at the moment Start ran.
        /// </summary>
        private DateTime gemLimitedExpire;
        /// <summary>
        /// Set once per Start. It gates both the limited entry in the list and the per-frame expiry
        /// watch in Update.
        /// </summary>
        private bool isExistLimitedShop;

		public PageShopMenuTop (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		/// <summary>
		/// Shortcut to the manager's inspector-set list holder, reached through spm.
		/// </summary>
		DataPageShopMenu pageShopMenu
		{
			get { return spm.dataPageShopMenu; }
		}

		public override void Start()
		{
			base.Start();

            gemLimitedExpire = TimeUtility.GetNow();
            Dictionary<ushort, int> productLimitedCount = this.mpb.nm.GetNekobaaProductLimitedCount();
            List<uint> gemLimitedOpenList = this.mpb.ed.getReleaseGemLimitedOpenList;
            foreach (var groupId in gemLimitedOpenList)
            {
                // A group only counts if its id, cast from uint to ushort, is a key in
                // productLimitedCount with a count above zero. Example: Start runs at 10:00; group
                // 1 expires at 12:00 with 3 left, and group 2 expires at 15:00 with 0 left. The
                // result is 12:00, because group 2 has no stock.
                DateTime expire = this.mpb.ed.getReleaseGemLimitedOpenData(groupId).expire_date;
                // expire大きいものに更新
                // ラベルは発売中グループの中で、一番期間が長いものを表示
                if (gemLimitedExpire < expire && productLimitedCount.ContainsKey((ushort)groupId) && productLimitedCount[(ushort)groupId] > 0) {
                    gemLimitedExpire = expire;
                }
            }

            // The Dictionary indexer on key 0 throws KeyNotFoundException if that key is absent.
            // If no group qualified, gemLimitedExpire equals the earlier now, and the strict
            // comparison is false unless the second time read is earlier.
            isExistLimitedShop = productLimitedCount[0] > 0 && gemLimitedExpire > TimeUtility.GetNow();
		}

		/// <summary>
		/// Paired with the SetActiveScrollBar(true) in Update, so the bar is visible only while
		/// this page is active.
		/// </summary>
		public override void End()
		{
			pageShopMenu.list.SetActiveScrollBar (false);
		}

		public override void Update()
		{
			base.Update();

            if (isOnChanged && isOn)
            {
                // リスト更新時のみスクロールバー表示
                pageShopMenu.list.Initialize(this.mpb.ed.playerParamInfo.getShopMenuDataList, isExistLimitedShop);
                pageShopMenu.list.SetActiveScrollBar(true);
            }

            // Runs every frame while the page is in, no tween is running, and Start found a live
            // sale. Without the isExistLimitedShop guard, a page with no sale would reload as soon
            // as the count reached 0.
            if (isPageIn && !isTweenActive() && isExistLimitedShop)
            {
                // Re-queries the stock on each check, so a purchase made elsewhere is picked up
                // without leaving the page.
                int count = this.mpb.nm.GetNekobaaProductLimitedCount()[0];
                // Either an expiry in the past or a stock of 0 triggers the reload, which resets
                // the list and transits back to Shop_MenuTop.
                if (gemLimitedExpire < System.DateTime.Now || count == 0)
                {
                    // 期間切れ or 残り個数0ならばリストの表示切り替え
                    this.spm.ShopMenuTopReload();
                }
            }
		}

		/// <summary>
		/// Returns true for Shop_MenuTop and ten purchase or dialog modes, so this page answers to
		/// each of those flows as well.
		/// </summary>
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return 
				(   TransitMode.Shop_MenuTop == transitMode
				 || TransitMode.Shop_StaminaRecovery == transitMode
				 || TransitMode.Shop_UnitListExtend == transitMode
				 || TransitMode.Shop_FriendListExtend == transitMode
				 || TransitMode.Shop_RecoverArenaPoint == transitMode
				 || TransitMode.Shop_StaminaRecoveryJewelError == transitMode
				 || TransitMode.Shop_UnitListExtendJewelError == transitMode
				 || TransitMode.Shop_FriendListExtendJewelError == transitMode
				 || TransitMode.Shop_RecoverArenaPointJewelError == transitMode
				 || TransitMode.Shop_UnitListExtendConfirm == transitMode
                 || TransitMode.Shop_FriendListExtendConfirm == transitMode
				);
		}

		/// <summary>
		/// Entry from outside reloads the shop scene with Shop_MenuTop.
		/// </summary>
		public void Open()
		{
			this.mpb.sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_MenuTop);
		}
	}

    /// <summary>
    /// A pass-through page that clears the shop list and then transits to whatever mode was stored
    /// in ed.reloadTransitNextPage.
    /// </summary>
    [System.Serializable]
    public class PageShopMenuTopReload : PageBase
    {
        public PageShopMenuTopReload(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        DataPageShopMenu pageShopMenu
        {
            get { return spm.dataPageShopMenu; }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Update()
        {
            base.Update();

            // Resets the list before transiting on, so the menu top page's Update can fill the
            // list again with fresh data.
            if (isOnChanged && isOn)
            {
                // リスト更新
                this.pageShopMenu.list.ResetListItems(false);
                this.mpb.sm.TransitTo(mpb.ed.reloadTransitNextPage);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return (TransitMode.Shop_MenuTopReload == transitMode);
        }
        
        /// <summary>
        /// Stores the target mode before transiting, because this page's Update reads
        /// ed.reloadTransitNextPage as soon as it switches on.
        /// </summary>
        public void PageReload(TransitMode _nextMode)
        {
            this.mpb.ed.reloadTransitNextPage = _nextMode;
            this.mpb.sm.TransitTo(TransitMode.Shop_MenuTopReload);
        }
    }

	/// <summary>
	/// Stamina recovery. Full stamina shows a notice; otherwise a jewel-priced confirm leads to a
	/// jewel check and a Stamina request.
	/// </summary>
	[System.Serializable]
	public class PageRecoverStamina : PageBase
	{
		public PageRecoverStamina (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// The cap comes from the rank table entry for the player's current rank. Example:
				// if the table gives 50 for that rank and the player has 50, the full dialog opens
				// and no request is sent.
				int rank = (int)mpb.ed.getPlayerRank;
				RankTableData data = mpb.ed.GetRankTable(rank);
				int stamina = (int)data.stamina;

				if (mpb.ed.getStamina >= stamina)
				{
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull,
						(closeDialogOK) => 
						{
							closeDialogOK();
							this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
						});
				}
				else
				{
					// The first callback handles the accept choice and the second handles decline.
					// The trailing 1 is passed through to OpenCustumDialog as shown.
					cm.OpenCustumDialog(CommonManager.CommonDialogType.ShopStaminaRecoveryConfirm,
						(closeDialog) => 
						{
							// With no jewels, control goes to the stamina jewel error page before
							// any request is sent.
							if (mpb.ed.getPlayerJewel < 1)
							{
								this.mpb.sm.TransitTo(TransitMode.Shop_StaminaRecoveryJewelError);
							}
							else
							{
								this.mpb.nm.Stamina(res => {
									var statusCode = (StatusCode)res.status_code;
									// Only OK, FullStamina and Conflict are handled. Any other
									// status opens no dialog and leaves the mode unchanged.
									switch (statusCode) {
									case StatusCode.OK:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryComplete,
											(closeDialogOK) => 
											{
												closeDialog();
												this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
											});
										break;
									// The server can still report full stamina when the local
									// check passed; the result is shown with the same full dialog.
									case StatusCode.FullStamina:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull,
											(closeDialogOK) => 
											{
												closeDialog();
												this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
											});
										break;
									// A Conflict status sends the player through a data-update
									// notice to the boot scene instead of back to the menu.
									case StatusCode.Conflict:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
											(closeDialogOK) => 
											{
												closeDialogOK();
												this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
											});
										break;
									}
								});
							}
						},
						(closeDialog) => 
						{
							// Declining closes the dialog and returns to the menu without a
							// request.
							closeDialog();
							this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
						}, 1);
				}
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_StaminaRecovery == transitMode);
		}

		public void Open()
		{
			this.mpb.TransitPage (TransitMode.Shop_StaminaRecovery);
		}
	}

	/// <summary>
	/// Shown when stamina recovery is chosen with no jewels. The purchase dialog's callback returns
	/// to Shop_MenuTop.
	/// </summary>
	[System.Serializable]
	public class PageRecoverStaminaJewelError : PageBase
	{
		public PageRecoverStaminaJewelError (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}
		
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				mpb.um.CheckJewellPurchaseDialog (
					() => 
					{
						mpb.sm.TransitTo (TransitMode.Shop_MenuTop);
					});
			}
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_StaminaRecoveryJewelError == transitMode);
		}

		public void Open()
		{
			this.mpb.TransitPage (TransitMode.Shop_StaminaRecoveryJewelError);
		}
	}

    /// <summary>
    /// Unit list extension, step one: a multi-select dialog for the amount. Choosing an amount
    /// reloads the scene into the confirm page, and cancelling returns to the menu.
    /// </summary>
    [System.Serializable]
    public class PageUnitListExtend : PageBase
    {
        public PageUnitListExtend(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        
        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
        }
        
        public override void Update()
        {
            base.Update();
            
            if (isOnChanged && isOn)
            {
                // The selected value is not passed on here. The confirm page reads it later from
                // pageMultiSelectWindow.count.
                this.cm.OpenMultiSelectDialog(CommonManager.MultiSelectDialogType.ShopCharaListExtend,
                                              (cnt) =>
                                              {
                                                  this.mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_UnitListExtendConfirm);
                                              },
                                              () =>
                                              {
                                                  this.cm.pageManager.pageMultiSelectWindow.Close();
                                                  this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                              }
                                              );

                // Checked right after the dialog opens. With no jewels the selector is closed
                // again and the confirm page is loaded directly, which then sends the player to
                // the jewel error page.
                if (this.mpb.ed.getPlayerJewel < 1)
                {
                    this.cm.pageManager.pageMultiSelectWindow.Close();
                    this.mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_UnitListExtendConfirm);
                }
            }
        }
        
        public override bool isOnTransitMode (TransitMode transitMode)
        {
            return (TransitMode.Shop_UnitListExtend == transitMode);
        }
    }
    
    /// <summary>
    /// Unit list extension, step two: confirms the chosen amount and sends the ShopCharaList
    /// request.
    /// </summary>
    [System.Serializable]
    public class PageUnitListExtendConfirm : PageBase
    {
        public PageUnitListExtendConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        
        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
        }
        
        public override void Update()
        {
            base.Update();
            
            if (isOnChanged && isOn)
            {
                // If getCharaListAddLimit is below 1, no further extension is offered: a limit
                // notice opens and control returns to the menu.
                if (this.mpb.ed.getCharaListAddLimit < 1) 
				{
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopCharaListLimit,
                                         (closeDialog) => 
                                         {
                                             closeDialog();
                                             this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                         });
                }
                else 
				{
					// The last four arguments are the chosen count, the list limit, the current
					// maximum, and that maximum plus five per count. Example: max 100 and count 2
					// give 110.
					cm.OpenCommonDialog(CommonManager.CommonDialogType.CharaExtendConfirm,
						(closeDialogYes) => 
						{
							closeDialogYes();
							// The dialog is closed before the jewel check, so the error page opens
							// on a clear screen.
							if (this.mpb.ed.getPlayerJewel < 1)
							{
								this.mpb.sm.TransitTo(TransitMode.Shop_UnitListExtendJewelError);
							}
							else
							{
								// The request carries the multi-select count as uint. On OK, the
								// applied dialog shows getCharaListMax read when the response
								// arrives, so it reflects the new size.
								this.mpb.nm.ShopCharaList(ShopCharaListRes => {
									var statusCode = (StatusCode)ShopCharaListRes.status_code;
									switch (statusCode) {
									case StatusCode.OK:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopCharaListApply,
											(closeDialogOK) => 
											{
												closeDialogOK();
												this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
											}, (uint)this.mpb.ed.getCharaListMax);
										break;
									case StatusCode.Conflict:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
											(closeDialogOK) => 
											{
												closeDialogOK();
												this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
											});
										break;
									}
								}, (uint)this.mpb.cm.pageManager.pageMultiSelectWindow.count);
							}
						},
						(closeDialogNo) => 
						{
							// Declining with no jewels just closes the dialog. Otherwise the scene
							// reloads into the amount selector so the player can pick again.
							if (this.mpb.ed.getPlayerJewel < 1) {
								closeDialogNo();
							}
							else
							{
								this.mpb.sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_UnitListExtend);
							}
							// The cancel sound plays on both decline branches.
							SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
						}, this.mpb.cm.pageManager.pageMultiSelectWindow.count, this.mpb.ed.getCharaListLimit, this.mpb.ed.getCharaListMax, this.mpb.ed.getCharaListMax + this.mpb.cm.pageManager.pageMultiSelectWindow.count * 5);
                }
            }
        }
        
        public override bool isOnTransitMode (TransitMode transitMode)
        {
            return (TransitMode.Shop_UnitListExtendConfirm == transitMode);
        }
    }
    
    /// <summary>
    /// Offers a jewel purchase when unit list extension is confirmed with no jewels. Accepting goes
    /// to the purchase screen; declining returns to the confirm page.
    /// </summary>
    [System.Serializable]
    public class PageUnitListExtendJewelError : PageBase
    {
        public PageUnitListExtendJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        
        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
        }
        
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                cm.OpenCommonDialog(CommonManager.CommonDialogType.JewelPurchase,
                                                        (closeDialogYes) => 
                                                        {
                                                            closeDialogYes();
                                                            
                                                            // 課金への遷移
                                                            this.mpb.um.ToJewelPurchase();
                                                        }, 
                                                        (closeDialogNo) => 
                                                        {
                                                            closeDialogNo();
                                                            // Returns with TransitTo rather than LoadScene, so
                                                            // pageMultiSelectWindow.count is read again by the
                                                            // confirm page.
                                                            this.mpb.sm.TransitTo(TransitMode.Shop_UnitListExtendConfirm);
                    
                                                        });

            }
            
        }
        
        public override bool isOnTransitMode (TransitMode transitMode)
        {
            return (TransitMode.Shop_UnitListExtendJewelError == transitMode);
        }

    }
    
    /// <summary>
    /// Friend list extension, step one. It matches the unit list selector but uses the friend
    /// dialog type and the friend confirm mode.
    /// </summary>
    [System.Serializable]
    public class PageFriendListExtend : PageBase
    {
        public PageFriendListExtend(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        
        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
        }
        
        public override void Update()
        {
            base.Update();
            
            if (isOnChanged && isOn)
            {
                this.cm.OpenMultiSelectDialog(CommonManager.MultiSelectDialogType.ShopFriendListExtend,
                                              (cnt) =>
                                              {
                                                  this.mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_FriendListExtendConfirm);
                                              }, 
                                              () =>
                                              {
                                                  this.cm.pageManager.pageMultiSelectWindow.Close();
                                                  this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                              }
                                              );
                
                // Same no-jewel shortcut as the unit selector: the amount picker closes and the
                // confirm page loads directly.
                if (this.mpb.ed.getPlayerJewel < 1)
                {
                    this.cm.pageManager.pageMultiSelectWindow.Close();
                    this.mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_FriendListExtendConfirm);
                }
            }
        }
        
        public override bool isOnTransitMode (TransitMode transitMode)
        {
            return (TransitMode.Shop_FriendListExtend == transitMode);
        }
        
        public void Open()
        {
            this.mpb.TransitPage (TransitMode.Shop_FriendListExtend);
        }
    }
    
    /// <summary>
    /// Friend list extension, step two: confirms the chosen amount and sends the ShopFriendList
    /// request.
    /// </summary>
    [System.Serializable]
    public class PageFriendListExtendConfirm : PageBase
    {
        public PageFriendListExtendConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        
        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
        }
        
        public override void Update()
        {
            base.Update();
            
            if (isOnChanged && isOn)
            {
                // If getFriendListAddLimit is below 1, a limit notice opens and control returns to
                // the menu.
                if (this.mpb.ed.getFriendListAddLimit < 1) 
				{
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopFriendListLimit,
                                         (closeDialog) => 
                                         {
                                             closeDialog();
                                             this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                         });
                }
                else 
				{
					// The limit argument here comes from nm.startUpData.friend_list_max_cap rather
					// than from ed. The last argument is getFriendListMax plus five per count; for
					// example, 30 and 3 give 45.
					cm.OpenCommonDialog(CommonManager.CommonDialogType.FriendExtendConfirm,
						(closeDialogYes) => 
						{
							closeDialogYes();
							if (this.mpb.ed.getPlayerJewel < 1)
							{
								this.mpb.sm.TransitTo(TransitMode.Shop_FriendListExtendJewelError);
							}
							else
							{
								this.mpb.nm.ShopFriendList(ShopFriendListRes => {
									var statusCode = (StatusCode)ShopFriendListRes.status_code;
									switch (statusCode) {
									case StatusCode.OK:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopFriendListApply,
											(closeDialogOK) => 
											{
												closeDialogOK();
												this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
											}, (uint)this.mpb.ed.getFriendListMax);
										break;
									case StatusCode.Conflict:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
											(closeDialogOK) => 
											{
												closeDialogOK();
												this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
											});
										break;
									}
								}, (uint)this.mpb.cm.pageManager.pageMultiSelectWindow.count);
							}
						},
						(closeDialogNo) => 
						{
							// Unlike the unit version, the cancel sound plays only on the branch
							// that reloads the selector.
							if (this.mpb.ed.getPlayerJewel < 1) {
								closeDialogNo();
							}
							else
							{
								this.mpb.sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_FriendListExtend);
								SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
							}
						},this.mpb.cm.pageManager.pageMultiSelectWindow.count, this.mpb.nm.startUpData.friend_list_max_cap,this.mpb.ed.getFriendListMax, this.mpb.ed.getFriendListMax + this.mpb.cm.pageManager.pageMultiSelectWindow.count * 5 );
                }
            }
        }
        
        public override bool isOnTransitMode (TransitMode transitMode)
        {
            return (TransitMode.Shop_FriendListExtendConfirm == transitMode);
        }
    }
    
    /// <summary>
    /// Offers a jewel purchase when friend list extension is confirmed with no jewels; declining
    /// returns to the friend confirm page.
    /// </summary>
    [System.Serializable]
    public class PageFriendListExtendJewelError : PageBase
    {
        public PageFriendListExtendJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }
        
        public override void Start()
        {
            base.Start();
        }
        
        public override void End()
        {
            base.End();
        }
        
        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                cm.OpenCommonDialog(CommonManager.CommonDialogType.JewelPurchase,
                   (closeDialogYes) => 
                   {
                       closeDialogYes();
                       
                       // 課金への遷移
                       this.mpb.um.ToJewelPurchase();
                   }, 
                   (closeDialogNo) => 
                   {
                       closeDialogNo();
                       this.mpb.sm.TransitTo(TransitMode.Shop_FriendListExtendConfirm);
                        
                   });
            }
            
        }
        
        public override bool isOnTransitMode (TransitMode transitMode)
        {
            return (TransitMode.Shop_FriendListExtendJewelError == transitMode);
        }
        
        public void Open()
        {
            this.mpb.TransitPage (TransitMode.Shop_FriendListExtendJewelError);
        }

    }

	/// <summary>
	/// Arena point recovery. It checks for a full gauge and then for an open PvP event before
	/// offering a jewel-priced recovery.
	/// </summary>
	[System.Serializable]
	public class PageRecoverArenaPoint : PageBase
	{
		public PageRecoverArenaPoint (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}
				
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
			
			if (isOnChanged && isOn)
			{
				// A value of 3 or more takes the full branch. This is checked before the
				// open-event test, so a full gauge shows the full notice even when no PvP is open.
				// A value of 2 with an open id of 1 or more reaches the confirm dialog.
				if (mpb.ed.getPvPStamina >= 3)
				{
					cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PvPRecoveryFull,
						(closeDialogOK) => 
						{
							closeDialogOK();
							this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
						});
				}
                else if (mpb.ed.getOpenPvPId < 1)
                {
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP,
                                         (closeDialog) => 
                                         {
                                             closeDialog();
                                             this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
                                         });
                }
				else
				{
					// Unlike the stamina dialog, no trailing numeric argument is passed here.
					cm.OpenCustumDialog(CommonManager.CommonDialogType.PvPRecoveryConfirm,
					                    (closeDialog) => 
                                        {
        									closeDialog();
					
        									if (mpb.ed.getPlayerJewel < 1)
        									{
        										this.mpb.sm.TransitTo(TransitMode.Shop_RecoverArenaPointJewelError);
        									}
        									else
        									{
        										// Only OK and Conflict are handled. Any other status
        										// from PvPEnergy leaves the current mode in place
        										// with no result dialog.
        										this.mpb.nm.PvPEnergy(PvPEnergyeRes => {
        											var statusCode = (StatusCode)PvPEnergyeRes.status_code;
        											switch (statusCode) {
        											case StatusCode.OK:
        												cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PvPStaminaRecoveryComplete,
        													(closeDialogOK) => 
        													{
        														closeDialogOK();
        														this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
        													});
        												break;
        											case StatusCode.Conflict:
        												cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
        													(closeDialogOK) => 
        													{
        														closeDialogOK();
        														this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
        													});
        												break;
        											}
        										});
        									}
					                    },
					                    (closeDialog) => 
					                    {
											closeDialog();
											this.mpb.sm.TransitTo(TransitMode.Shop_MenuTop);
					                    });
				}
			}
		}
		
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_RecoverArenaPoint == transitMode);
		}
		
		public void Open()
		{
			this.mpb.TransitPage (TransitMode.Shop_RecoverArenaPoint);
		}
	}
	
	/// <summary>
	/// Shown when arena point recovery is chosen with no jewels.
	/// </summary>
	[System.Serializable]
	public class PageRecoverArenaPointJewelError : PageBase
	{
		public PageRecoverArenaPointJewelError (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
		}
		
		public override void Start()
		{
			base.Start();
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
			
			if (isOnChanged && isOn)
			{
				// Passes null as the callback, whereas the stamina error page passes one that
				// returns to Shop_MenuTop.
				mpb.um.CheckJewellPurchaseDialog (null);
			}
		}
		
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (TransitMode.Shop_RecoverArenaPointJewelError == transitMode);
		}
		
		public void Open()
		{
			this.mpb.TransitPage (TransitMode.Shop_RecoverArenaPointJewelError);
		}
	}

	/// <summary>
	/// Set in Start when the reload page is registered. ShopMenuTopReload throws
	/// NullReferenceException if it is called before that.
	/// </summary>
	private ShopPageManager.PageShopMenuTopReload pageShopMenuTopReload;

	/// <summary>
	/// Called by the menu top page when the limited sale ends. The reload always finishes on
	/// Shop_MenuTop.
	/// </summary>
	public void ShopMenuTopReload()
	{
		pageShopMenuTopReload.PageReload(TransitMode.Shop_MenuTop);
	}


}
