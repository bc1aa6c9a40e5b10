using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TS;
using UnityEngine;
using static CommonManager;

/// <summary>
/// ネコバーページ管理クラス
/// </summary>
public class NekobaaPageManager : ManagerPageBase
{
    [Serializable]
    public class DataPageNekobaaBuyConfirm : CommonDialogSetting
    {
        public GameObject productListItemPrefab = null;
        public Transform productParent = null;

        [HideInInspector] 
        public NekobaaListItem productListItem = null;
        
        public UILabel buyConfirmTitleLabel = null;
        public UISprite buyConfirmTitleBg = null;

        public UILabel needPoint;
        public UISprite needPointIcon;

        public UILabel playerPoint;
        public UISprite playerPointIcon;
        [NonSerialized]
        public uint playerPointNum;

        public MultiSelectCounter multiSelectCounter = null;

        /// <summary>
        /// ウィンドウを生成するメソッド
        /// </summary>
        /// <param name="root"></param>
        /// <param name="buttonOffsetY"></param>
        /// <param name="onYesClick"></param>
        /// <param name="onNoClick"></param>
        public new CommonDialogBase CreateWindow(Transform root, int buttonOffsetY, System.Action onYesClick, System.Action onNoClick = null, UILabel label = null)
        {
            CreateWindow(root, label).buttonOffsetY = buttonOffsetY;
            CreateButton(onYesClick, onNoClick);
            return windowObject;
        }

        /// <summary>
        /// ListItem初期化
        /// </summary>
        public void InitListItem()
        {
            productListItem = ResourceManager.CreateObject<NekobaaListItem>(productListItemPrefab, productParent);
            productListItem.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
            AddTweenAlpha(productListItem.gameObject);
        }

        /// <summary>
        /// データ更新
        /// </summary>
        /// <param name="product"></param>
        public void SetState(InfiniteScrollNekobaaListItem.Product product)
        {
            if (product.getItemData == null)
            {
                return;
            }

            productListItem.SetData(product, true);

            needPoint.text = product.practicalNum.ToString();

            GameConfig.PresentItemType pointItemType = (GameConfig.PresentItemType)product.consumeItemData.type;
            uint pointId = (pointItemType == GameConfig.PresentItemType.Gem_Limited) ? product.consumeItemData.id : 0;
            playerPointNum = SingleObject<ExternalData>.instance.getPlayerConsumePointMaxCap(pointItemType, pointId);
            playerPoint.text = playerPointNum.ToString();
            
            string pointItemIconName = GameConfig.GetPointItemIconName(pointItemType, pointId);
            GameConfig.CustomPointItemIcon(needPointIcon, pointItemType, pointItemIconName);
            GameConfig.CustomPointItemIcon(playerPointIcon, pointItemType, pointItemIconName);

            string buyConfirmTitleString = String.Empty;

            switch ((TransitMode)(int)SingleObject<ExternalData>.instance.transitParam.to)
            {
                case TransitMode.Shop_NekobaaBuyConfirm:
                    buyConfirmTitleString = SingleObject<ExternalData>.instance.GetLanguageData("common_name_540");
                    break;

                case TransitMode.Shop_TrialCoinBuyConfirm:
                    buyConfirmTitleString = SingleObject<ExternalData>.instance.GetLanguageData("common_name_617");
                    break;

                case TransitMode.Shop_LeagueCoinBuyConfirm:
                    buyConfirmTitleString = SingleObject<ExternalData>.instance.GetLanguageData("common_name_751");
                    break;

                case TransitMode.Shop_LimitedCoinConfirm:
                    buyConfirmTitleString = SingleObject<ExternalData>.instance.GetLanguageData("common_name_624");
                    break;
            }

            this.buyConfirmTitleLabel.text = buyConfirmTitleString;
            this.buyConfirmTitleBg.enabled = (this.buyConfirmTitleLabel.text != String.Empty);

            SetState(String.Empty, String.Empty, SingleObject<ExternalData>.instance.GetLanguageData("system_666"), SingleObject<ExternalData>.instance.GetLanguageData("system_248"));
            window.buttons[(int)CommonDialogBase.WindowButton.Ok].setting.ChangeGrayOutMode(false);
        }

    }

    public class PageNekobaaBuyConfirm : PageBase
    {

        private bool isInitialize;

        private InfiniteScrollNekobaaListItem.Product selectProduct;//現在選択中のショップ商品

        public PageNekobaaBuyConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {

        }

        private DataPageNekobaaBuyConfirm dataNekobaaBuyConfirm { get { return nbpm.dataPageNekobaaBuyConfirm; } }

        public int exChangeCount { get { return this.dataNekobaaBuyConfirm.multiSelectCounter.currentCnt; } }

        public override void Start()
        {
            base.Start();

            System.Action act = () =>
            {
                SceneManager.GetInstance().ClearBackKeyCallback();
                nbpm.OnClickBuyConfirmCancel();
            };

            SceneManager.GetInstance().SetBackKeyCallback(act);

            if (nbpm.dataPageNekobaaBuyConfirm.window == null)
            {
                dataNekobaaBuyConfirm.CreateWindow(nbpm.rootPageNekobaaBuyConfirm, 60, nbpm.OnClickBuyConfirmOk, nbpm.OnClickBuyConfirmCancel);
                dataNekobaaBuyConfirm.InitListItem();
            }

            //選択している商品  
            for (int i = 0; i < nbpm.dataNowNekobaaContents.pageContents.scrollList.products.Count; i++)
            {
                if (nbpm.dataNowNekobaaContents.pageContents.scrollList.products[i].shopId == nbpm.selectShopItemId)
                {
                    selectProduct = nbpm.dataNowNekobaaContents.pageContents.scrollList.products[i];
                    dataNekobaaBuyConfirm.SetState(nbpm.dataNowNekobaaContents.pageContents.scrollList.products[i]);
                    dataNekobaaBuyConfirm.UpdateUI();
                    break;
                }
            }
            CommonManager.GetInstance().pageManager.dataPageCommon.SystemColliderEnable(true);
            var maxCount = this.GetMaxExchangeCount();
            dataNekobaaBuyConfirm.multiSelectCounter.Initialize(maxCount, 1);
            isInitialize = true;
        }

        /// <summary>
        /// ユーザの交換可能回数MAXを取得
        /// </summary>
        /// <returns></returns>
        int GetMaxExchangeCount()
        {
            var userChangeMax = dataNekobaaBuyConfirm.playerPointNum / this.selectProduct.practicalNum;
            var itemRemainCount = (selectProduct.stockNumber != 0) ? (uint)mpb.ed.GetRemainNekobaaItem(selectProduct) : int.MaxValue;
            return Mathf.Min((int)userChangeMax, (int)itemRemainCount, 99);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOn)
            {
                if (this.dataNekobaaBuyConfirm.multiSelectCounter.isUpdateOnSlider && this.isInitialize)
                {
                    this.dataNekobaaBuyConfirm.multiSelectCounter.UpdateCountOnSlider();
                    this.UpdateCommonExchange();
                    this.dataNekobaaBuyConfirm.multiSelectCounter.isUpdateOnSlider = false;
                }
                else if (this.dataNekobaaBuyConfirm.multiSelectCounter.isUpdateOnButton)
                {
                    this.dataNekobaaBuyConfirm.multiSelectCounter.UpdateSliderOnButton();
                    this.UpdateCommonExchange();
                    this.dataNekobaaBuyConfirm.multiSelectCounter.isUpdateOnButton = false;
                    this.dataNekobaaBuyConfirm.multiSelectCounter.isUpdateOnSlider = false;
                }
            }
        }

        private void UpdateCommonExchange()
        {
            uint point = (uint)((ulong)this.selectProduct.practicalNum * (ulong)exChangeCount);
            this.dataNekobaaBuyConfirm.needPoint.text = point.ToString();

            this.dataNekobaaBuyConfirm.window.buttons[(int)CommonDialogBase.WindowButton.Ok].setting.ChangeGrayOutMode(
                (point > this.dataNekobaaBuyConfirm.playerPointNum) ||
                (this.selectProduct.stockNumber != 0 && exChangeCount > this.selectProduct.stockNumber)
            );
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                (transitMode == TransitMode.Shop_NekobaaBuyConfirm ||
                transitMode == TransitMode.Shop_TrialCoinBuyConfirm ||
                transitMode == TransitMode.Shop_LeagueCoinBuyConfirm ||
                transitMode == TransitMode.Shop_LimitedCoinConfirm);
        }


        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.Shop_NekobaaBuyConfirm, false, false);
        }
    }

    [UnityEngine.HideInInspector]
    public TransitMode shopTopPage = TransitMode.Shop_MenuTop;
    [UnityEngine.HideInInspector]
    public TransitMode confirmPage = TransitMode.Shop_MenuTop;

    public class LimitedCoinData
    {
        public LimitedCoinData(uint _id, string _name, uint _num)
        {
            id = _id;
            name = _name;
            num = _num;
        }

        public LimitedCoinData(uint _id, string _name, uint _num, System.DateTime _endTime, ushort _banner_id, uint _mission_stage_id, ushort _news_id = 0)
        {
            id = _id;
            name = _name;
            num = _num;
            endTime = _endTime;
            banner_id = _banner_id;
            news_id = _news_id;
            this.mission_stage_id = _mission_stage_id;
        }

        public uint id {get; private set;}
        public string name {get; private set;}
        public uint num { get; private set; }

        public System.DateTime endTime { get; private set; }//表示終了日時
        public ushort banner_id { get; private set; }//表示するバナーのID
        public ushort news_id { get; private set; }//連動するニュースのID　ニュースジャンプ先記載時用。初期は未定なので0にしておきます
        public uint mission_stage_id { get; private set; }//連動するミッションのID 
    }

    public enum ContentsKind
    {
        Main = 0,
        Sub
    }

    /// <summary>
    /// ネコバー用情報クラス
    /// </summary>
    public class PageInfoData
    {
        public TransitMode shopPage;//ページ遷移用
        public TransitMode confirmPage;//確認ページ遷移用

        public GameConfig.JewelShopType shopType;
        public GameConfig.PresentItemType consumeItem;
        public LimitedCoinData limitedInfo;//限定ショップ時限定コイン情報
        public uint gemLimitedId {get {return (uint)(this.limitedInfo != null ? (int)this.limitedInfo.id : 0);}}

        public PageInfoData(TransitMode shop, TransitMode confirm, GameConfig.PresentItemType consume, LimitedCoinData limited = null)
        {
            shopPage = shop;
            confirmPage = confirm;
            consumeItem = consume;
            switch (consumeItem)
            {
                case GameConfig.PresentItemType.Gem:
                    shopType = GameConfig.JewelShopType.Nekobaa;
                    break;

                case GameConfig.PresentItemType.Gem_Rare:
                    shopType = GameConfig.JewelShopType.Trial;
                    break;
                case GameConfig.PresentItemType.Gem_Special:
                    shopType = GameConfig.JewelShopType.League;
                    break;
                case GameConfig.PresentItemType.Gem_Limited:
                    shopType = GameConfig.JewelShopType.Limited;
                    break;
            }
            limitedInfo = limited;
        }
    }

    public readonly PageInfoData[] pageInfoDataTable = new PageInfoData[]
    {
        new PageInfoData(TransitMode.Shop_NekobaaTop,TransitMode.Shop_NekobaaBuyConfirm,GameConfig.PresentItemType.Gem),
        new PageInfoData(TransitMode.Shop_TrialCoinTop,TransitMode.Shop_TrialCoinBuyConfirm,GameConfig.PresentItemType.Gem_Rare),
        new PageInfoData(TransitMode.Shop_LeagueCoinTop,TransitMode.Shop_LeagueCoinBuyConfirm,GameConfig.PresentItemType.Gem_Special),
    };

    public PageInfoData[] limitedPageInfoDataTable = null;
    public readonly TransitMode[] limitedShopPages = new TransitMode[]{
        TransitMode.Shop_LimitedCoinFirst,
        TransitMode.Shop_LimitedCoinSecond,
        TransitMode.Shop_LimitedCoinThird,
        TransitMode.Shop_LimitedCoinFourth,
        TransitMode.Shop_LimitedCoinFifth,
        TransitMode.Shop_LimitedCoinSix,
        TransitMode.Shop_LimitedCoinSeven,
        TransitMode.Shop_LimitedCoinEight,
        TransitMode.Shop_LimitedCoinNine,
        TransitMode.Shop_LimitedCoinTen,
    };
    public List<LimitedCoinData> limitedCoinInfo = new List<LimitedCoinData>();

    [Serializable]
    public class DataPageNekobaaHeader
    {
        [UnityEngine.HideInInspector]
        public List<NekobaaTabButton> tabButtons = null;
        public Transform tabAnchor = null;
        public UIGrid tabGrid = null;
        public GameObject buttonPrefab = null;
    }

    public class PageNekobaaHeader : PageBase
    {

        private List<int> pageInfoIndices = null;

        public PageNekobaaHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {

        }

        private DataPageNekobaaHeader dataNekobaaHeader
        {
            get
            {
                return nbpm.dataPageNekobaaHeader;
            }
        }

        public override void Start()
        {
            base.Start();
            TransitMode tm = (TransitMode)(int)nbpm.ed.transitParam.to;

            int index = -1;
            if (nbpm.pageInfoDataTable == null)
            {
                return;
            }

            for (int i = 0; i < nbpm.pageInfoDataTable.Length; i++)
            {
                if (tm == nbpm.pageInfoDataTable[i].shopPage)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return;
            }

            //遷移先ページ情報を保持
            nbpm.shopTopPage = nbpm.pageInfoDataTable[index].shopPage;
            nbpm.confirmPage = nbpm.pageInfoDataTable[index].confirmPage;

            //ボタン生成
            if (dataNekobaaHeader.tabButtons == null || dataNekobaaHeader.tabButtons.Count == 0)
            {
                dataNekobaaHeader.tabButtons = new List<NekobaaTabButton>();
                pageInfoIndices = new List<int>();
                var productLists = mpb.nm.GetNekobaaProductCount();
                for (int i = 0; i < nbpm.pageInfoDataTable.Length; i++)
                {
#if !DEBUG
                    if(productLists[(uint)nbpm.pageInfoDataTable[i].shopType] < 1)
                    {
                        continue;
                    }
#endif
                    pageInfoIndices.Add(i);
                }
                if (pageInfoIndices.Count <= 1)
                {//同一ページのみ
                    dataNekobaaHeader.tabAnchor.gameObject.SetActive(false);
                }
                else
                {
                    dataNekobaaHeader.tabAnchor.gameObject.SetActive(true);
                    for (int i = 0; i < pageInfoIndices.Count; i++)
                    {
                        NekobaaTabButton button = ResourceManager.CreateObject<NekobaaTabButton>(dataNekobaaHeader.buttonPrefab, dataNekobaaHeader.tabAnchor);
                        NekobaaPageManager.PageInfoData pageInfo = nbpm.pageInfoDataTable[pageInfoIndices[i]];
                        string tabName = mpb.ed.GetItemLanguage((uint)pageInfo.consumeItem);
                        if(pageInfo.consumeItem == GameConfig.PresentItemType.Gem && mpb.ed.isNekobaaShop_TradeJewel)
                        {//ジュエルへ変更
                            StringBuilder sb = TS.Utility.getBuilderInstance();
                            sb.Append(tabName);
                            sb.Append("\n");
                            sb.Append("/");
                            sb.Append(mpb.ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_initial));
                            tabName = sb.ToString();
                        }
                        button.SetState(tabName, () =>
                        {
                            nbpm.OnClickPageTab(pageInfo);
                        }, nbpm.nm.IsNotSeenProductsExistAtNekobaaShop(pageInfo.shopType));

                        dataNekobaaHeader.tabButtons.Add(button);
                    }
                    dataNekobaaHeader.tabGrid.Reposition();
                }
            }

            if (pageInfoIndices != null && pageInfoIndices.Count > 1 && dataNekobaaHeader.tabButtons.Count > 1)
            {
                for (int i = 0; i < pageInfoIndices.Count; i++)
                {
                    var isOn = pageInfoIndices[i] == index;
                    dataNekobaaHeader.tabButtons[i].buttonSetting.SetButtonType(isOn ? CommonButtonSetting.ButtonType.Special03 : CommonButtonSetting.ButtonType.Special04, isOn);

                    if (isOn)
                    {
                        dataNekobaaHeader.tabButtons[i].badgeObject.SetActive(false);
                    }
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Shop_NekobaaTop ||
                transitMode == TransitMode.Shop_NekobaaBuyConfirm ||
                transitMode == TransitMode.Shop_TrialCoinTop ||
                transitMode == TransitMode.Shop_TrialCoinBuyConfirm ||
                transitMode == TransitMode.Shop_LeagueCoinTop ||
                transitMode == TransitMode.Shop_LeagueCoinBuyConfirm;
        }
    }
    [Serializable]
    public class DataPageNekobaaHeaderLimid : DataPageNekobaaHeader
    {
        public Transform arrowButtonAnchor = null;
        public UIScrollView uiScrollView = null;
        [HideInInspector]
        public List<NekobaaLimitedTabButton> limitedTabButtons = null;
        public NekobaaLimitedTabRollListAdviser nekobaaLimitedTabRollListAdviser;
    }

    public class PageNekobaaHeaderLimited : PageBase
    {
        public PageNekobaaHeaderLimited(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {

        }

        private DataPageNekobaaHeaderLimid dataHeaderLimited
        {
            get
            {
                return nbpm.dataPageNekobaaHeaderLimited;
            }
        }

        public override void Start()
        {
            base.Start();
            TransitMode tm = (TransitMode)(int)nbpm.ed.transitParam.to;
            int index = -1;
            if(nbpm.limitedPageInfoDataTable == null)
            {
                return;
            }
            for (int i = 0;i < nbpm.limitedPageInfoDataTable.Length;i++)
            {
                if(tm == nbpm.limitedPageInfoDataTable[i].shopPage)
                {
                    index  = i;
                    break;
                }
            }
            if(index == -1)
            {
                return;
            }
            //遷移先ページ情報を保持
            nbpm.shopTopPage = nbpm.limitedPageInfoDataTable[index].shopPage;
            nbpm.confirmPage = nbpm.limitedPageInfoDataTable[index].confirmPage;
            if ((nbpm.limitedCoinInfo.Count <= 1) && (!nbpm.isLimitedShopPage))
            {//同一ページのみ
                dataHeaderLimited.tabAnchor.gameObject.SetActive(false);
            }
            else
            {
                dataHeaderLimited.tabAnchor.gameObject.SetActive(true);
                int i = 0;
                //ボタン生成
                if (dataHeaderLimited.limitedTabButtons == null || dataHeaderLimited.limitedTabButtons.Count == 0)
                {
                    dataHeaderLimited.limitedTabButtons = new List<NekobaaLimitedTabButton>();
                    for (i = 0; i < nbpm.limitedCoinInfo.Count;i++)
                    {
                        NekobaaLimitedTabButton button = ResourceManager.CreateObject<NekobaaLimitedTabButton>(dataHeaderLimited.buttonPrefab, dataHeaderLimited.tabAnchor);
                        button.transform.localScale = dataHeaderLimited.nekobaaLimitedTabRollListAdviser.tabButtonScale;
                        button.index = i;
                        dataHeaderLimited.limitedTabButtons.Add(button);
                        dataHeaderLimited.nekobaaLimitedTabRollListAdviser.nekobaaTabButtons.Add(button);
                        dataHeaderLimited.nekobaaLimitedTabRollListAdviser.Initialize(i);
                        NekobaaPageManager.PageInfoData pageInfo = nbpm.limitedPageInfoDataTable[i];
                        button.SetState(nbpm.limitedCoinInfo[i].name, nbpm.limitedCoinInfo[i].id, () =>
                        {
                            nbpm.OnClickPageTab(pageInfo, button.index);
                        }, (pageInfo.limitedInfo != null) ? nbpm.nm.IsNotSeenProductsExistAtNekobaaShopLimited(pageInfo.limitedInfo.id) : false);

                    }
                }


                for (i = 0; i < dataHeaderLimited.limitedTabButtons.Count; i++)
                {
                    var isOn = i == index;
                    if (isOn)
                    {
                        dataHeaderLimited.limitedTabButtons[i].badgeObject.SetActive(false);
                    }
                }
                bool scrollSw = nbpm.limitedCoinInfo.Count >= 4;

                dataHeaderLimited.uiScrollView.contentPivot = scrollSw ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.Center;
                if (!scrollSw)
                {
                    dataHeaderLimited.uiScrollView.ResetPosition();
                }
                dataHeaderLimited.uiScrollView.enabled = scrollSw;
                dataHeaderLimited.arrowButtonAnchor.gameObject.SetActive(scrollSw);
                dataHeaderLimited.nekobaaLimitedTabRollListAdviser.TabButtonSetPalam(dataHeaderLimited.limitedTabButtons);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Shop_LimitedCoinFirst ||
                transitMode == TransitMode.Shop_LimitedCoinSecond ||
                transitMode == TransitMode.Shop_LimitedCoinThird ||
                transitMode == TransitMode.Shop_LimitedCoinFourth ||
                transitMode == TransitMode.Shop_LimitedCoinFifth ||
                transitMode == TransitMode.Shop_LimitedCoinSix ||
                transitMode == TransitMode.Shop_LimitedCoinSeven ||
                transitMode == TransitMode.Shop_LimitedCoinEight ||
                transitMode == TransitMode.Shop_LimitedCoinNine ||
                transitMode == TransitMode.Shop_LimitedCoinTen ||
                transitMode == TransitMode.Shop_LimitedCoinConfirm;
        }
    }

    [Serializable]
    public class DataPageNekobaaShopContents
    {
        [UnityEngine.HideInInspector]
        public NekobaaShopContents pageContents = null;
        public GameObject contentsLimitedPrefab = null;
        public GameObject contentsPrefab = null;
        public Transform contentsParent = null;

        public PageInfoData pageInfoData;
        [HideInInspector]
        public bool[] attributeFilter;
    }

    public class PageNekobaaShopContents : PageBase
    {
        private GameConfig.PresentItemType consumePointType;

        private bool isDialogOpen = false;
        private int contentsKind;
        public PageNekobaaShopContents(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {

        }

        public PageNekobaaShopContents(ManagerPageBase mpb, Transform root, ContentsKind kind) : base(mpb, root)
        {
            this.contentsKind = (int)kind;
        }

        private DataPageNekobaaShopContents dataNekobaaContents
        {
            get
            {
                return nbpm.dataPageNekobaaShopContents[contentsKind];
            }
        }

        public override void Start()
        {
            base.Start();
            //表示設定
            isDialogOpen = false;
            if (dataNekobaaContents.pageContents == null)
            {
                var contentsPrefab = (!nbpm.isLimitedShopPage) ? dataNekobaaContents.contentsPrefab : dataNekobaaContents.contentsLimitedPrefab;
                dataNekobaaContents.pageContents = ResourceManager.CreateObject<NekobaaShopContents>(contentsPrefab, dataNekobaaContents.contentsParent);
                dataNekobaaContents.pageContents.nbpm = nbpm;
                dataNekobaaContents.pageContents.scrollList.mpb = nbpm;
            }

            int index = -1;
            TransitMode tm = (TransitMode)(int)nbpm.ed.transitParam.to;
            var pageDataTable = (!nbpm.isLimitedShopPage) ? nbpm.pageInfoDataTable : nbpm.limitedPageInfoDataTable;
            dataNekobaaContents.pageContents.pointInfoLimited.gameObject.SetActive(false);
            if (dataNekobaaContents.pageContents.pointInfos != null)
            {
                int maxInfo = Mathf.Max(dataNekobaaContents.pageContents.pointInfos.Length, pageDataTable.Length);
                for (int i = 0; i < maxInfo; i++)
                {
                    if (dataNekobaaContents.pageContents.pointInfos.Length > i)
                    {
                        dataNekobaaContents.pageContents.pointInfos[i].gameObject.SetActive(false);
                    }
                    if (pageDataTable.Length > i)
                    {
                        if (tm == pageDataTable[i].shopPage ||
                            tm == pageDataTable[i].confirmPage)
                        {
                            index = i;
                        }
                    }
                }
            }

            if (index != -1)
            {
                PointShopInfo updatePointInfo = (!nbpm.isLimitedShopPage) ? dataNekobaaContents.pageContents.pointInfos[index] : dataNekobaaContents.pageContents.pointInfoLimited;
                updatePointInfo.gameObject.SetActive(true);
                if (tm == pageDataTable[index].shopPage)
                {
                    updatePointInfo.SetConsumePoint(pageDataTable[index].consumeItem, (!nbpm.isLimitedShopPage) ? null : nbpm.limitedCoinInfo[index]);
                    if (nbpm.isLimitedShopPage)
                    {
                        GameConfig.StageCategory stageType = nbpm.ed.GetStageCategoryId((int)dataNekobaaContents.pageInfoData.limitedInfo.mission_stage_id);

                        if (updatePointInfo.bannerNekobaaBase != null)
                        {
                            updatePointInfo.bannerNekobaaBase.SetNekoBaaLimitedBannerData(stageType, this.dataNekobaaContents.pageInfoData);
                        }
                    }

                    if (nbpm.ed.userInfo.pointShopFilter == null)
                    {//生成
                        nbpm.ed.userInfo.pointShopFilter = new Dictionary<string, bool[]>();
                    }

                    if (updatePointInfo.attributeButtons.Length > 0)
                    {
                        var key = nbpm.ed.transitParam.to.ToString();
                        if (!nbpm.ed.userInfo.pointShopFilter.ContainsKey(key))
                        {//key確保
                            nbpm.ed.userInfo.pointShopFilter[key] = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();
                        }

                        if (this.dataNekobaaContents.attributeFilter == null || this.dataNekobaaContents.attributeFilter.Length == 0)
                        {
                            this.dataNekobaaContents.attributeFilter = nbpm.ed.userInfo.pointShopFilter[key];
                            updatePointInfo.InitAttributeButtons(this.dataNekobaaContents.attributeFilter);
                        }
                    }

                    nbpm.ApplyScrollListFilter();

                    GameConfig.JewelShopType shop = this.dataNekobaaContents.pageInfoData.shopType;
                    uint _gemLimitedId = (uint)((this.dataNekobaaContents.pageInfoData.limitedInfo != null) ? (int)this.dataNekobaaContents.pageInfoData.limitedInfo.id : 0);
                    List<JewelShopListData> showProduct = nbpm.nm.GetNekobaaProductList((uint)shop, _gemLimitedId);

                    int unseenItemCount = 0;
                    foreach (var product in showProduct)
                    {
                        if(shop == GameConfig.JewelShopType.Limited)
                        {
                            if(nbpm.ed.userInfo.AddSawJewelLimitedShopItems(product.jewel_shop_id))
                            {
                                unseenItemCount++;
                            }
                        }
                        else
                        {
                            if (nbpm.ed.userInfo.AddSawJewelShopItems(product.jewel_shop_id))
                            {
                                unseenItemCount++;
                            }
                        }
                    }

                    if(unseenItemCount > 0)
                    {
                        mpb.ed.userInfo.Save((int)UserInfoData_System.Event.CurrentShopItemUpdate);
                    }
                }
            }
        }

        public override void End()
        {
            base.End();
            dataNekobaaContents.pageContents.scrollList.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();

            if (this.isPageIn && !this.isTweenActive())
            {
                if (dataNekobaaContents.pageInfoData != null)
                {
                    List<JewelShopListData> showProduct = nbpm.nm.GetNekobaaProductList((uint)dataNekobaaContents.pageInfoData.shopType, dataNekobaaContents.pageInfoData.gemLimitedId);
                    if (!isDialogOpen && showProduct.Count == 0)
                    {
                        isDialogOpen = true;
                        SingleObject<CommonManager>.instance.OpenConfirmDialog(ConfirmDialogType.NekobaaCloseItem, (closeDialog) => 
                        {
                            closeDialog();
                            mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false);
                        });
                    }
                }
                nbpm.nekobaaPageManager.SaveAttributeFilter();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {

            if (dataNekobaaContents.pageInfoData == null)
            {
                return false;
            }

            if (this.contentsKind != (int)nbpm.nowKind && dataNekobaaContents.pageInfoData.confirmPage == transitMode)
            {//表示させてここで非表示にしてあげないと「!=」の表示が出来ない処理なので。
                return false;
            }

            return
                (dataNekobaaContents.pageInfoData.shopPage == transitMode ||
                dataNekobaaContents.pageInfoData.confirmPage == transitMode);
        }
    }

    public bool isUpdatingList { get; private set; }

    public ContentsKind nowKind { get; private set; }

    public DataPageNekobaaBuyConfirm dataPageNekobaaBuyConfirm;
    public DataPageNekobaaHeader dataPageNekobaaHeader;
    public DataPageNekobaaHeaderLimid dataPageNekobaaHeaderLimited;
    public DataPageNekobaaShopContents[] dataPageNekobaaShopContents;

    public DataPageNekobaaShopContents dataNowNekobaaContents
    {
        get
        {
            return dataPageNekobaaShopContents[(int)nowKind];
        }
    }

    public UnityEngine.Transform rootPageNekobaaHeader = null;//ネコバーのheader
    public UnityEngine.Transform rootPageNekobaaHeaderLimited = null;
    public UnityEngine.Transform rootPageNekobaaBuyConfirm = null;//ネコバーのbuyConfirm
    public UnityEngine.Transform rootPageNekobaaContentsMain = null;//ネコバーのcontentsメイン
    public UnityEngine.Transform rootPageNekobaaContentsSub = null;//ネコバーのcontentsサブ
    public PageNekobaaBuyConfirm pageNekobaaBuyConfirm;

    [UnityEngine.HideInInspector]
    public uint selectShopItemId = 0;//タッチされたショップID

    public bool isLimitedShopPage {get {return (uint)ed.transitParam.to >= (uint)TransitMode.Shop_LimitedCoinFirst;}}

    public int tabButtonNumber {get{return (isLimitedShopPage) ? dataPageNekobaaHeaderLimited.limitedTabButtons.Count : dataPageNekobaaHeader.tabButtons.Count;}}

    public IEnumerator Start()
    {
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        pages.AddPage(new PageNekobaaHeader(this, rootPageNekobaaHeader));
        pages.AddPage(new PageNekobaaHeaderLimited(this, rootPageNekobaaHeaderLimited));
        pages.AddPage(pageNekobaaBuyConfirm = new PageNekobaaBuyConfirm(this, rootPageNekobaaBuyConfirm));
        pages.AddPage(new PageNekobaaShopContents(this, rootPageNekobaaContentsMain, ContentsKind.Main));
        pages.AddPage(new PageNekobaaShopContents(this, rootPageNekobaaContentsSub, ContentsKind.Sub));
        SetNowContents();

        isUpdatingList = false;
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.Shop_NekobaaTop, ed.transitParam));
            isReady = true;
        });
    }

    // The contents show the shop page asked (a limited shop's from the limited coins held).
    private void SetNowContents()
    {
        limitedCoinInfo = ed.nm.GetLimitedCoinDataList();
        limitedCoinInfo.Sort((lhs, rhs) => lhs.endTime.CompareTo(rhs.endTime));

        PageInfoData[] pageInfos = null;
        if (isLimitedShopPage)
        {
            limitedPageInfoDataTable = new PageInfoData[limitedCoinInfo.Count];
            for (int i = 0; i < limitedPageInfoDataTable.Length; i++)
            {
                limitedPageInfoDataTable[i] = new PageInfoData(limitedShopPages[i], TransitMode.Shop_LimitedCoinConfirm, GameConfig.PresentItemType.Gem_Limited, limitedCoinInfo[i]);
            }
            pageInfos = limitedPageInfoDataTable;
        }
        else
        {
            pageInfos = pageInfoDataTable;
        }

        nowKind = ContentsKind.Main;
        dataPageNekobaaShopContents[(int)nowKind].pageInfoData = pageInfos[0];
        TransitMode nowPage = (TransitMode)(int)ed.transitParam.to;
        for (int i = 0; i < pageInfos.Length; i++)
        {
            if (nowPage == pageInfos[i].shopPage || nowPage == pageInfos[i].confirmPage)
            {
                dataPageNekobaaShopContents[(int)nowKind].pageInfoData = pageInfos[i];
            }
        }
    }

    private void OnEnable()
    {
        if (SceneManager.isInitializeCommon)
        {
            SetNowContents();
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.Shop_NekobaaTop, ed.transitParam));
                isReady = true;
            });
        }
    }

    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneNekobaa);
    }

    protected override void Update()
    {
        if (!isReady)
        {
            return;
        }
        base.Update();
    }

    //---------------------------------------------
    //Public method
    //---------------------------------------------

    #region ネコバー
    public void OnClickBuyConfirmOk()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        if(dataNowNekobaaContents.pageInfoData.shopType != GameConfig.JewelShopType.Limited)
        {
            ed.nm.JewelShop((uint)selectShopItemId, (uint)pageNekobaaBuyConfirm.exChangeCount, (res) => 
            {
                ConfirmBuyResponse(res);
            }
            );
        }
        else
        {
            ed.nm.JewelShopLimited((uint)selectShopItemId, (uint)pageNekobaaBuyConfirm.exChangeCount, (res) => 
            {
                ConfirmBuyResponse(res);
            }
            );
        }
        sm.TransitTo(shopTopPage);
    }

    private void ConfirmBuyResponse(Net.CommonData res)
    {
        uint shopType = (uint)dataNowNekobaaContents.pageInfoData.shopType;
        uint limitedGemId = (uint)(shopType == (uint)GameConfig.JewelShopType.Limited ? (uint)dataNowNekobaaContents.pageInfoData.limitedInfo.id : 0);
        if (NetworkManager.IsJewelShopResponseOk((StatusCode)res.status_code))
        {
            cm.OpenConfirmDialog(ConfirmDialogType.NekobaaBuySuccess,
                (closeDialog) =>
                {
                    closeDialog();
                    var jewelShopInfo = dataNowNekobaaContents.pageContents.activeInfoObject;
                    if (jewelShopInfo != null)
                    {
                        jewelShopInfo.UpdateValue();
                    }
                    //ショップアイテムを更新
                    dataNowNekobaaContents.pageContents.scrollList.UpdateListItem(
                    shopType,
                    limitedGemId,
                    dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
                }
            );
        }
        else
        {
            //ショップアイテムを更新
            dataNowNekobaaContents.pageContents.scrollList.UpdateListItem(
            shopType,
            limitedGemId,
            dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
        }
    }

    public void OnClickBuyConfirmCancel()
    {       
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        CommonManager.GetInstance().pageManager.dataPageCommon.SystemColliderEnable(false);
        SceneManager.GetInstance().ClearBackKeyCallback();
        sm.TransitTo(shopTopPage);
    }

    public void OnClickPageTab(PageInfoData info)
    {
        if((uint)info.shopPage == ed.transitParam.to)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SaveAttributeFilter();

        nowKind = nowKind == ContentsKind.Main ? ContentsKind.Sub : ContentsKind.Main;
        this.dataPageNekobaaShopContents[(int)nowKind].pageInfoData = info;

        sm.TransitTo(info.shopPage);
    }

    public void OnClickPageTab(PageInfoData info, int _index)
    {
        this.dataPageNekobaaHeaderLimited.nekobaaLimitedTabRollListAdviser.SelectTabButtonUiActive(_index);
        if ((uint)info.shopPage == ed.transitParam.to)
        {
            return;
        }
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        SaveAttributeFilter();
        nowKind = nowKind == ContentsKind.Main ? ContentsKind.Sub : ContentsKind.Main;
        this.dataPageNekobaaShopContents[(int)nowKind].pageInfoData = info;

        sm.TransitTo(info.shopPage);
    }

    public void SaveAttributeFilter()
    {
        var content = dataPageNekobaaShopContents[(int)this.nowKind];
        if (content.pageContents == null)
        {
            return;
        }
        var isChanged = false;
        PointShopInfo info = content.pageContents.activeInfoObject;
        if (info != null && info.attributeButtons.Length > 0)
        {
            for (var i = 0; i < GameConfig.UNIT_ATTRIBUTE_MAX; ++i)
            {
                if (content.attributeFilter[i] != info.isEnableAttributes[i])
                {
                    content.attributeFilter[i] = info.isEnableAttributes[i];
                    isChanged = true;
                }
            }
        }
        if (isChanged)
        {
            ed.userInfo.Save((int)UserInfoData_System.Event.SaveTransitPage);
        }
    }

    #endregion

    //---------------------------------------------
    //Private method
    //---------------------------------------------

    public void ApplyScrollListFilter()
    {
        this.StartCoroutine(this.DelayUpdateList());
    }

    private System.Collections.IEnumerator DelayUpdateList()
    {
        this.dataNowNekobaaContents.pageContents.scrollList.scrollPanel.enabled = true;
        this.isUpdatingList = true;
        yield return null; //この一行がないと動かない
        var shop = this.dataNowNekobaaContents.pageInfoData.shopType;
        var gemLimitedId = this.dataNowNekobaaContents.pageInfoData.gemLimitedId;
        var hasAny = this.dataNowNekobaaContents.pageContents.scrollList.UpdateListItem((uint)shop, gemLimitedId, this.dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
        if (!hasAny)
        {//該当なしのときは動作しないように
            this.dataNowNekobaaContents.pageContents.scrollList.scrollPanel.enabled = false;
        }
        yield return null; //この一行がないと動かない
        this.isUpdatingList = false;
    }
}
