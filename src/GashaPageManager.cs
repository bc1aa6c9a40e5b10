/*
 * Runs the gacha scene: it registers seven pages, builds a scrolling list with one item per open
 * draw, and turns button presses into draw requests or scene transitions. The Start coroutine
 * waits for common setup, registers the pages, creates two roll lists from a prefab, resets the
 * dialog flags, calls SetGashaData, waits for the banner download, then calls SetBannerGashaData
 * and fades into the starting page. SetGashaData rebuilds the item list in a fixed order of draw
 * types, sorts it, lays it out and records each draw id so the roll list can open on a chosen
 * draw. Every frame, Update runs CheckNowGashaListItem, which watches the centered item and opens
 * the term dialog when IsChangeTokkou says so. The nested Data classes hold inspector references
 * and fill the confirm labels, and each nested Page class calls its SetData and raises the
 * confirm-page flag in Start, then clears the flag in End.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The nested page objects are created in Start and added to the inherited pages collection;
/// TransitPage then selects one by transit mode.
/// </summary>
public class GashaPageManager : ManagerPageBase
{
    [SerializeField]
    public Transform rootPageGashaTop;
    [SerializeField]
    public Transform rootPageFriendGashaConfirm;
    [SerializeField]
    public Transform rootPageRareGashaConfirm;
    [SerializeField]
    public Transform rootPageEventGashaConfirm;
    [SerializeField]
    public Transform rootPageTutorialGashaConfirm;
    [SerializeField]
    public Transform rootPageTicketGashaConfirm;
    [SerializeField]
    public Transform rootPageTicketGashaTop;
    /// <summary>
    /// Block for the jewel top list. SetGashaData puts every item into its openGashaIdDataList, and
    /// its rollListAdviser target drives the banner selection, the arrow buttons and
    /// CheckNowGashaListItem.
    /// </summary>
    [SerializeField]
    public DataGashaData dataGashaData;
    /// <summary>
    /// Block for the ticket top page. Start builds its own roll list under rootPageTicketGashaTop,
    /// but SetGashaData uses only its ticketGashaListItemPrefab, and the items it creates go into
    /// the jewel page list.
    /// </summary>
    [SerializeField]
    public DataGashaData dataGashaData_2;

    public GameObject PageGashaTopObject;

    public GameObject PageTicketGashaTopObject;

    public GameObject PageTicketGashaConfirmObject;

    public GameObject PageTutorialGashaConfirmObject;

    public GameObject PageEventGashaConfirmObject;

    public GameObject PageRareGashaConfirmObject;

    public GameObject PageFriendConfirmObject;

    /// <summary>
    /// Set only through ChangeButtonDataInput. Page_Jewel is stored while on Gasha_Top and
    /// Page_Ticket while on TicketGasha_Top. It picks the target scene in OnclickChangeGashaPage
    /// and the roll list that the arrow buttons move.
    /// </summary>
    private ChangeGashaPageMode ChangeGashaPagemode;

    /// <summary>
    /// Reset to False_TicketData at the start of the ticket loop in SetGashaData. It becomes
    /// True_TicketData when any non-null ticket entry is returned, and it is refreshed after each
    /// ticket draw. ButtonChangeButtonProcessing reads it to show or hide the page-change button.
    /// </summary>
    private TicketGashaDataState TicketGashaDatastate;

    public GameObject GashaStartButtun;

    public GameObject ButtonChangeButonObject;

    public BoxCollider ButtonChangeButon_Collider;

    public UISprite ButtonChangeButtonUiPanel;

    public GameObject Jewel_FPoint;

    public GameObject Ticket;

    /// <summary>
    /// Set when a term dialog is needed but a connection, transit mask or other dialog is blocking
    /// it. CheckNowGashaListItem retries on later frames and clears the flag when the user scrolls
    /// to another item.
    /// </summary>
    private bool isWaitOpenTermDialog;
    /// <summary>
    /// The roll-list target seen on the previous check. It starts at 0 and changes only when the
    /// new target is a valid index into the jewel item list.
    /// </summary>
    private int beforeTarget;

    public DataEventGashaConfirmData dataEventGashaConfirmData;
    public DataPageFriendGashaConfirmData dataPageFriendGashaConfirmData;
    public DataPageGashaTop dataPageGashaTop;
    public DataRareGashaConfirmData dataRareGashaConfirmData;

    public DataPageTicketGashaConfirmData dataPageTicketGashaConfirmData;
    public DataPageTicketGashaTop dataPageTicketGashaTop;
    public DataTutorialGashaConfirmData dataTutorialGashaConfirmData;

    /// <summary>
    /// Names the page currently shown, not the page the change button leads to. From Page_Jewel the
    /// button loads TicketGasha_Top, and from Page_Ticket it loads Gasha_Top.
    /// </summary>
    public enum ChangeGashaPageMode
    {
        Page_Jewel,
        Page_Ticket
    }

    public enum TicketGashaDataState
    {
        False_TicketData,
        True_TicketData
    }

    [Serializable]
    public class DataGashaData
    {
        [SerializeField]
        public GameObject gashaRollListPrefab;
        [SerializeField]
        public GameObject friendGashaListItemPrefab;
        [SerializeField]
        public GameObject rareGashaListItemPrefab;
        [SerializeField]
        public GameObject stepupGashaListItemPrefab;
        [SerializeField]
        public GameObject eventGashaListItemPrefab;
        [SerializeField]
        public GameObject ticketGashaListItemPrefab;
        [SerializeField]
        public GameObject tutorialGashaListItemPrefab;
        [SerializeField]
        public GameObject freeGashaListItemPrefab;
        [SerializeField]
        public Transform listContents;
        [SerializeField]
        public GashaRollListAdviser rollListAdviser;

        /// <summary>
        /// Cleared at the start of SetGashaData and filled as each item is created. Friend draws
        /// are never added to it.
        /// </summary>
        public List<OepnGashaIdData> openGashaIdDataList = new List<OepnGashaIdData>();

        /// <summary>
        /// An id that is already present is ignored, so the first entry added for a given id keeps
        /// its no and sortNo.
        /// </summary>
        public void AddOpenGashaIdData(int _no,ushort _gashaId, uint _sortNo)
        {
            if (openGashaIdDataList.Exists( (OepnGashaIdData gashaIdData) =>
            {
                return gashaIdData.gashaId == _gashaId;
            }))
            {
                return;
            }

            openGashaIdDataList.Add(new OepnGashaIdData(_no, _gashaId, (int)_sortNo));
        }

        /// <summary>
        /// Returns the position of _gashaId after sorting by ascending sortNo, or 0 when the id is
        /// absent. The sort happens in place, so the list order changes as a side effect. Example:
        /// ids 5 (sort 30), 7 (sort 10) and 9 (sort 20) sort to 7, 9, 5, so asking for id 5 returns
        /// 2.
        /// </summary>
        public int GetOpenGashaIdData(int _gashaId)
        {
            if(openGashaIdDataList.Exists( (OepnGashaIdData gashaIdData) =>
            {
                return gashaIdData.gashaId == _gashaId;
            }) == false)
            {
                return 0;
            }
            openGashaIdDataList.Sort( (OepnGashaIdData a, OepnGashaIdData b) =>
            {
                return a.sortNo - b.sortNo;
            });
            return openGashaIdDataList.FindIndex( (OepnGashaIdData gashaIdData) =>
            {
                return gashaIdData.gashaId == _gashaId;
            });
        }

        public void ResetOpenGashaIdDataList()
        {
            openGashaIdDataList.Clear();
        }

        /// <summary>
        /// A single record of the table. no is the item counter at the moment of adding; only
        /// gashaId and sortNo are read by the lookup.
        /// </summary>
        public class OepnGashaIdData
        {
            public int no;
            public ushort gashaId;
            public int sortNo;

            public OepnGashaIdData(int _no, ushort _gashaId, int _sortNo)
            {
                no = _no;
                gashaId = _gashaId;
                sortNo = _sortNo;
            }
        }
    }
    [Serializable]
    public class DataEventGashaConfirmData
    {
        [SerializeField]
        public UILabel titleNum;
        [SerializeField]
        public UILabel body;
        [SerializeField]
        public UILabel useJewelNum;
        [SerializeField]
        public UILabel totalJewelNum;
        [SerializeField]
        public UILabel error;
        [SerializeField]
        public GameObject gashaOK;
        [SerializeField]
        public GameObject gashaNG;
        [SerializeField]
        public Transform jewelInfoParent;
        [SerializeField]
        public UILabel NumberOfTimes;

        public void SetData()
        {
            ExternalData ed = SingleObject<ExternalData>.instance;
            Net.GashaRareData rareGashaData = ed.GetRareGashaData(ed.selectGashaData.gasha_id);
            // The draw counts as free only when the rare entry has a nonzero first_free_flag and a
            // first_free_count above zero. In that case the cost shows as "-" and the balance
            // check is skipped.
            bool isFreeGasha = rareGashaData.first_free_flag != 0 && rareGashaData.first_free_count > 0;
            titleNum.text = ed.selectGashaData.play_count.ToString();
            // The play count is inserted into a localized format string. Both titleNum and
            // NumberOfTimes show it.
            NumberOfTimes.text = string.Format(ed.GetLanguageData("system_615"), ed.selectGashaData.play_count.ToString());
            body.text = ed.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", isFreeGasha ? "-" : ed.selectGashaData.used.ToString(), ed.GetLanguageData("comnon_name_469"));
            totalJewelNum.text = string.Format("{0} {1}", ed.getPlayerJewel, ed.GetLanguageData("comnon_name_469"));
            error.text = ed.GetLanguageData("system_269");
            bool isOK = true;
            if(!isFreeGasha)
            {
                // The jewel balance and the cost are cast to int before subtracting. Example: 100
                // jewels against a cost of 150 gives -50, so isOK is false and the NG object is
                // shown instead of the OK one.
                int debugResultNum = (int)ed.getPlayerJewel  - (int)ed.selectGashaData.used;
                isOK = debugResultNum >= 0;
            }
            // Exactly one of gashaOK and gashaNG ends up active, according to the balance check.
            gashaOK.SetActive(isOK);
            gashaNG.SetActive(!isOK);
            jewelInfoParent.localPosition = !isOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }
    /// <summary>
    /// Page shown for TransitMode.Gasha_EventGashaConfirm. It reads its data block from
    /// gpm.dataEventGashaConfirmData on each access.
    /// </summary>
    public class PageEventGashaConfirm : PageBase
    {
        private DataEventGashaConfirmData eventGashaConfirmData
        {
            get
            {
                return gpm.dataEventGashaConfirmData;
            }
        }

        public PageEventGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

		/// <summary>
		/// Labels are filled before the confirm flag is raised. While the flag is set,
		/// CheckNowGashaListItem takes the draw type and id from the selected draw instead of from
		/// the centered list item.
		/// </summary>
		public override void Start()
		{
			base.Start();
			eventGashaConfirmData.SetData();
			
            mpb.ed.SetConfirmPageFlag(true);
            // The end notice opens only when there is no addition-event info. When such info
            // exists, Update opens the payment dialog for it instead.
            if (!mpb.ed.isGachaAddtionEventInfoData && mpb.ed.IsOpenEndTokkouNoticeDialog(mpb.ed.selectGashaData))
            {
                mpb.ed.OpenEndTokkouNoticeDialog();
            }
        }

        public override void End()
        {
            base.End();

            mpb.ed.SetConfirmPageFlag(false);
        }

        public override void Update()
        {
            base.Update();
            
            // When isOnChanged and isOn are both true and addition-event info exists, the info
            // dialog opens. The other-dialog flag is raised before the dialog opens and cleared
            // only in its close callback.
            if(isOnChanged && isOn && mpb.ed.isGachaAddtionEventInfoData)
            {
                // イベント中追加情報ダイアログを表示する
                gpm.ed.SetGashaOtherDialogFlag(true);
                cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent,
                    mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData, () =>
                    {
                        gpm.ed.SetGashaOtherDialogFlag(false);
                    });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Gasha_EventGashaConfirm;
        }
	}
    /// <summary>
    /// Inspector references for the friend draw confirm page. Its cost is paid in friend points,
    /// not jewels.
    /// </summary>
    [Serializable]
    public class DataPageFriendGashaConfirmData
    {
        [SerializeField]
        public UILabel titleNum;
        [SerializeField]
        public UILabel body;
        [SerializeField]
        public UILabel useJewelNum;
        [SerializeField]
        public UILabel totalJewelNum;
        [SerializeField]
        public UILabel oneGashaNum;
        [SerializeField]
        public UILabel multiGashaNum;
        [SerializeField]
        public UILabel error;
        [SerializeField]
        public UISprite grayoutButton;
        [SerializeField]
        public UILabel grayoutNum;
        [SerializeField]
        public UILabel grayoutLabel;
        [SerializeField]
        public GameObject gashaOK;
        [SerializeField]
        public GameObject gashaNG;
        [SerializeField]
        public Transform jewelInfoParent;
        [SerializeField]
        public UILabel NumberOfTimes;

        /// <summary>
        /// Unlike the jewel pages there is no free-draw case. The cost is always shown as a number
        /// and compared with the friend point balance.
        /// </summary>
        public void SetData()
        {
            ExternalData ed = SingleObject<ExternalData>.instance;

            titleNum.text = ed.selectGashaData.play_count.ToString();
            NumberOfTimes.text = string.Format(ed.GetLanguageData("system_615"), ed.selectGashaData.play_count.ToString());
            body.text = ed.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", ed.selectGashaData.used, ed.GetLanguageData("common_name_80"));
            totalJewelNum.text = string.Format("{0} {1}", ed.getFriendPoint, ed.GetLanguageData("common_name_80"));
            error.text = ed.GetLanguageData("system_270");
            // Example: 200 friend points against a cost of 200 gives 0, which passes; against a
            // cost of 201 it gives -1, which shows the NG object.
            int debugResultNum = (int)ed.getFriendPoint - (int)ed.selectGashaData.used;
            bool isOK = debugResultNum >= 0;
            gashaOK.SetActive(isOK);
            gashaNG.SetActive(!isOK);
            jewelInfoParent.localPosition = !isOK ? new Vector3(0, 21) : new Vector3(0, 21);
        }
    }
    /// <summary>
    /// Page shown for TransitMode.Gasha_FriendGashaConfirm. It only fills its labels and toggles
    /// the confirm-page flag between Start and End.
    /// </summary>
    public class PageFriendGashaConfirm : PageBase
    {
        private DataPageFriendGashaConfirmData friendGashaConfirmData
        {
            get
            {
                return gpm.dataPageFriendGashaConfirmData;
            }
        }

        public PageFriendGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            friendGashaConfirmData.SetData();

            mpb.ed.SetConfirmPageFlag(true);
        }

        public override void End()
        {
            base.End();

            mpb.ed.SetConfirmPageFlag(false);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Gasha_FriendGashaConfirm;
        }
    }
    [Serializable]
    public class DataPageGashaTop
    {
        [SerializeField]
        public GameObject topArrowButton;
        [SerializeField]
        public GameObject bottomArrowButton;
        [SerializeField]
        public GameObject AgreementButton;
        [SerializeField]
        public GashaBannerRollListAdviser bannerRollListAdviser;
        [SerializeField]
        public Transform bannerListContents;
        [SerializeField]
        public GameObject bannerListItemPrefab;

        public List<GashaListItem> gashaListItem = new List<GashaListItem>();

    }
    /// <summary>
    /// The jewel top page. Each frame it keeps the banners and the list indices in step with the
    /// roll list, and it rebuilds the list when a listed draw leaves its open period.
    /// </summary>
    public class PageGashaTop : PageBase
    {
        private DataGashaData gashaData
        {
            get
            {
                return gpm.dataGashaData;
            }
        }
        private DataPageGashaTop _dataPageGashaTop
        {
            get
            {
                return gpm.dataPageGashaTop;
            }
        }

        /// <summary>
        /// Guards against starting a second slide while one is running. It is set before
        /// StartGashaMove and cleared by the callback of the return slide.
        /// </summary>
        private bool isMove = false;
        private UIOperator uiOperator = null;
        public PageGashaTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            isMove = false;

            // Resets the page-change button state for the current transit mode each time this page
            // starts.
            gpm.ChangeButtonReset();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (mpb.transitMode == TransitMode.Gasha_Top)
            {
                if (isMove == false)
                {
                    // When any listed item reports IsOpenDateTime false, the page slides out, the
                    // list is rebuilt and the page slides back. The break starts at most one
                    // rebuild per frame.
                    foreach (GashaListItem item in _dataPageGashaTop.gashaListItem)
                    {
                        if (item.IsOpenDateTime() == false)
                        {
                            isMove = true;
                            StartGashaMove();
                            break;
                        }
                    }
                }
                // Runs every frame while on Gasha_Top. The banner roll and each list item are
                // given the roll list target, so the banner and the item state follow scrolling.
                _dataPageGashaTop.bannerRollListAdviser.SelectGashaBanner(gashaData.rollListAdviser.target);
                for (int i = 0, imax = _dataPageGashaTop.gashaListItem.Count; i < imax; i++)
                {
                    GashaListItem item = _dataPageGashaTop.gashaListItem[i];
                    item.SetIndex(gashaData.rollListAdviser.target);
                }
            }

            if(isOnChanged && isOn && mpb.ed.isGachaAddtionEventInfoData)
            {
                // イベント中追加情報ダイアログを表示する
                gpm.ed.SetGashaOtherDialogFlag(true);
                cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent,
                    mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData, () =>
                    {
                        gpm.ed.SetGashaOtherDialogFlag(false);
                    });
            }

            // When the transit mode is any confirm page, both arrow buttons are hidden.
            // SetGashaData sets them again after a rebuild.
            switch (mpb.transitMode)
            {
                case TransitMode.Gasha_FriendGashaConfirm:
                case TransitMode.Gasha_RareGashaConfirm:
                case TransitMode.Gasha_EventGashaConfirm:
                case TransitMode.Gasha_TutorialGashaConfirm:
                case TransitMode.Gasha_TicketGashaConfirm:
                    _dataPageGashaTop.topArrowButton.SetActive(false);
                    _dataPageGashaTop.bottomArrowButton.SetActive(false);
                    break;
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Gasha_Top;
        }

        /// <summary>
        /// Two chained slides. The first goes from 0 to x=1000 and passes a callback in the disable
        /// slot, which calls SetGashaData and starts the second slide from 1000 back to 0. The
        /// second passes a callback in the enable slot, which clears isMove.
        /// </summary>
        public void StartGashaMove()
        {
            SetGashaMove(Vector2.zero, new Vector3(1000, 0, 0), null, delegate {
                gpm.SetGashaData();

                SetGashaMove(new Vector3(1000, 0, 0), Vector2.zero, delegate
                {
                    isMove = false;
                }, null);
            });
        }

        /// <summary>
        /// Reuses a UIOperator on rootPageGashaTop and adds one only if none exists, so repeated
        /// slides do not stack components. Each call sets 0.2-second in and out times with circular
        /// easing before starting a Slide.
        /// </summary>
        public void SetGashaMove(Vector3 from, Vector3 to, Action _enableCallBack = null, Action _disableCallBack = null)
        {
            if (uiOperator == null)
            {
                uiOperator = gpm.rootPageGashaTop.gameObject.GetComponent<UIOperator>();
            }
            if (uiOperator == null)
            {
                uiOperator = gpm.rootPageGashaTop.gameObject.AddComponent<UIOperator>();
            }
            uiOperator.animeTimeIn = 0.2f;
            uiOperator.animeTimeOut = 0.2f;
            uiOperator.equationsIn = Easing.Equations.CircEaseIn;
            uiOperator.equationsOut = Easing.Equations.CircEaseOut;
            uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
            uiOperator.Open();
        }
    }
    [Serializable]
    public class DataRareGashaConfirmData
    {
        [SerializeField]
        public UILabel titleNum;
        [SerializeField]
        public UILabel body;
        [SerializeField]
        public UILabel useJewelNum;
        [SerializeField]
        public UILabel totalJewelNum;
        [SerializeField]
        public UILabel error;
        [SerializeField]
        public GameObject gashaOK;
        [SerializeField]
        public GameObject gashaNG;
        [SerializeField]
        public GameObject gashaTokkouButton;
        [SerializeField]
        public Transform jewelInfoParent;
        [SerializeField]
        public UILabel NumberOfTimes;

        public void SetData()
        {
            ExternalData ed = SingleObject<ExternalData>.instance;
            Net.GashaRareData rareGashaData = ed.GetRareGashaData(ed.selectGashaData.gasha_id);
            // Same free-draw rule as the event page: a nonzero flag and a positive remaining count
            // skip the cost display and the balance check.
            bool isFreeGasha = rareGashaData.first_free_flag != 0 && rareGashaData.first_free_count > 0;

            titleNum.text = ed.selectGashaData.play_count.ToString();
            NumberOfTimes.text = string.Format(ed.GetLanguageData("system_615"), ed.selectGashaData.play_count.ToString());
            body.text = ed.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", isFreeGasha ? "-" : ed.selectGashaData.used.ToString(), ed.GetLanguageData("comnon_name_469"));
            totalJewelNum.text = string.Format("{0} {1}", ed.getPlayerJewel, ed.GetLanguageData("comnon_name_469"));
            error.text = ed.GetLanguageData("system_269");
            bool isOK = true;
            if(!isFreeGasha)
            {
                // The subtraction is done on uint values inside a checked block, so a cost above
                // the balance throws OverflowException instead of wrapping. Example: 30 jewels
                // minus a cost of 50 throws and sets isOK to false, while 100 minus 50 gives 50
                // and isOK stays true.
                checked
                {
                    try
                    {
                        uint temp = ed.getPlayerJewel - ed.selectGashaData.used;
                    }
                    catch (System.OverflowException)
                    {
                        isOK = false;
                    }
                }
            }
            gashaOK.SetActive(isOK);
            gashaNG.SetActive(!isOK);
            jewelInfoParent.localPosition = !isOK ? new Vector3(0, 21) : new Vector3(0, 21);


            // While the tutorial is playing, the tokkou button is turned off. Nothing here turns
            // it back on.
            if (SingleObject<TutorialManager>.instance.isTutorialPlay) {
                gashaTokkouButton.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Page shown for TransitMode.Gasha_RareGashaConfirm. It behaves like the event confirm page,
    /// with an extra tutorial check on the end notice.
    /// </summary>
    public class PageRareGashaConfirm : PageBase
    {
        private DataRareGashaConfirmData rareGashaConfirmData
        {
            get
            {
                return gpm.dataRareGashaConfirmData;
            }
        }


        public PageRareGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            rareGashaConfirmData.SetData();

            mpb.ed.SetConfirmPageFlag(true);

            // The end notice is skipped while the tutorial plays and whenever addition-event info
            // exists; Update opens the info dialog in that second case.
            if (!SingleObject<TutorialManager>.instance.isTutorialPlay && !mpb.ed.isGachaAddtionEventInfoData && mpb.ed.IsOpenEndTokkouNoticeDialog(mpb.ed.selectGashaData))
            {
                mpb.ed.OpenEndTokkouNoticeDialog();
            }
        }

        public override void End()
        {
            base.End();

            mpb.ed.SetConfirmPageFlag(false);
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn && mpb.ed.isGachaAddtionEventInfoData)
            {
                // イベント中追加情報ダイアログを表示する
                gpm.ed.SetGashaOtherDialogFlag(true);
                cm.OpenPaymentDialog(ExternalData.PaymentItemType.GashaAdditionEvent,
                    mpb.ed.GetLanguageData("system_677"), mpb.ed.GachaAddtionEventInfoData, () =>
                    {
                        gpm.ed.SetGashaOtherDialogFlag(false);
                    });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Gasha_RareGashaConfirm;
        }
    }
    [Serializable]
    public class DataPageTicketGashaConfirmData
    {
        [SerializeField]
        public UILabel titleNum;
        [SerializeField]
        public UILabel body;
        [SerializeField]
        public UILabel useJewelNum;
        [SerializeField]
        public UILabel totalJewelNum;
        [SerializeField]
        public UILabel oneGashaNum;
        [SerializeField]
        public UILabel multiGashaNum;
        [SerializeField]
        public UILabel error;
        [SerializeField]
        public UISprite grayoutButton;
        [SerializeField]
        public UILabel grayoutNum;
        [SerializeField]
        public UILabel grayoutLabel;
        [SerializeField]
        public GameObject gashaOK;
        [SerializeField]
        public GameObject gashaNG;
        [SerializeField]
        public Transform jewelInfoParent;
        [SerializeField]
        public UILabel NumberOfTimes;

        public void SetData()
        {
            ExternalData ed = SingleObject<ExternalData>.instance;

            titleNum.text = ed.selectGashaData.play_count.ToString();
            // The play count uses a different language entry here than on the jewel pages.
            NumberOfTimes.text = string.Format(ed.GetLanguageData("comnon_name_473"), ed.selectGashaData.play_count.ToString());
            body.text = ed.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", ed.selectGashaData.used, ed.GetLanguageData("system_653"));
            // The balance is the number of tickets held for the selected g_ticket_id, as returned
            // by GetGashaTicketPossess.
            totalJewelNum.text = string.Format("{0} {1}", ed.GetGashaTicketPossess(ed.selectGashaData.g_ticket_id), ed.GetLanguageData("system_653"));
            error.text = string.Format(ed.GetLanguageData("system_654"));
            // titleNum is assigned a second time here, so it finally shows the localized dialog
            // name for the ticket id instead of the play count.
            titleNum.text = ed.GetLanguageData(ed.GetGashaDialogName(ed.selectGashaData.g_ticket_id));
            body.text = ed.selectGashaData.body;
            // Example: 3 tickets held against a cost of 1 gives 2, which passes; holding 0 gives
            // -1, which shows the NG object.
            int debugResultNum = (int)ed.GetGashaTicketPossess(ed.selectGashaData.g_ticket_id) - (int)ed.selectGashaData.used;
            bool isOK = debugResultNum >= 0;
            gashaOK.SetActive(isOK);
            gashaNG.SetActive(!isOK);
            jewelInfoParent.localPosition = !isOK ? new Vector3(0, 21) : new Vector3(0, 21);

        }
    }
    /// <summary>
    /// Page shown for TransitMode.Gasha_TicketGashaConfirm. It only fills its labels and toggles
    /// the confirm-page flag between Start and End.
    /// </summary>
    public class PageTicketGashaConfirm : PageBase
    {
        private DataPageTicketGashaConfirmData ticketGashaConfirmData
        {
            get
            {
                return gpm.dataPageTicketGashaConfirmData;
            }
        }


        public PageTicketGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            ticketGashaConfirmData.SetData();

            mpb.ed.SetConfirmPageFlag(true);
        }

        public override void End()
        {
            base.End();

            mpb.ed.SetConfirmPageFlag(false);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Gasha_TicketGashaConfirm;
        }
    }
    [Serializable]
    public class DataPageTicketGashaTop
    {
        [SerializeField]
        public GameObject topArrowButton;
        [SerializeField]
        public GameObject bottomArrowButton;
        [SerializeField]
        public GameObject AgreementButton;

        public List<GashaListItem> gashaListItem = new List<GashaListItem>();

    }
    /// <summary>
    /// The ticket top page. It reads dataGashaData_2 and dataPageTicketGashaTop and checks item
    /// periods only while the transit mode is TicketGasha_Top.
    /// </summary>
    public class PageTicketGashaTop : PageBase
    {
        private DataGashaData gashaData
        {
            get
            {
                return gpm.dataGashaData_2;
            }
        }
        private DataPageTicketGashaTop _dataPageTicketGashaTop
        {
            get
            {
                return gpm.dataPageTicketGashaTop;
            }
        }

        private bool isMove = false;
        private UIOperator uiOperator = null;
        public PageTicketGashaTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            isMove = false;

            gpm.ChangeButtonReset();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // Same period check as the jewel top page, run over the ticket page's own item list.
            if (mpb.transitMode == TransitMode.TicketGasha_Top)
            {
                if (isMove == false)
                {
                    foreach (GashaListItem item in _dataPageTicketGashaTop.gashaListItem)
                    {
                        if (item.IsOpenDateTime() == false)
                        {
                            isMove = true;
                            StartGashaMove();
                            break;
                        }
                    }
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.TicketGasha_Top;
        }

        public void StartGashaMove()
        {

        }

        /// <summary>
        /// Same slide setup as the jewel page, but the UIOperator is found on or added to
        /// rootPageTicketGashaTop.
        /// </summary>
        public void SetGashaMove(Vector3 from, Vector3 to, Action _enableCallBack = null, Action _disableCallBack = null)
        {
            if (uiOperator == null)
            {
                uiOperator = gpm.rootPageTicketGashaTop.gameObject.GetComponent<UIOperator>();
            }
            if (uiOperator == null)
            {
                uiOperator = gpm.rootPageTicketGashaTop.gameObject.AddComponent<UIOperator>();
            }
            uiOperator.animeTimeIn = 0.2f;
            uiOperator.animeTimeOut = 0.2f;
            uiOperator.equationsIn = Easing.Equations.CircEaseIn;
            uiOperator.equationsOut = Easing.Equations.CircEaseOut;
            uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, _enableCallBack, _disableCallBack);
            uiOperator.Open();
        }
    }
    [Serializable]
    public class DataTutorialGashaConfirmData
    {
        [SerializeField]
        public UILabel titleNum;
        [SerializeField]
        public UILabel body;
        [SerializeField]
        public UILabel useJewelNum;
        [SerializeField]
        public UILabel totalJewelNum;
        [SerializeField]
        public UILabel error;
        [SerializeField]
        public GameObject gashaOK;
        [SerializeField]
        public GameObject gashaNG;
        [SerializeField]
        public Transform jewelInfoParent;
        [SerializeField]
        public UILabel NumberOfTimes;

        public void SetData()
        {
            ExternalData ed = SingleObject<ExternalData>.instance;
            Net.GashaRareData rareGashaData = ed.GetRareGashaData(ed.selectGashaData.gasha_id);
            bool isFreeGasha = rareGashaData.first_free_flag != 0 && rareGashaData.first_free_count > 0;

            titleNum.text = ed.selectGashaData.play_count.ToString();
            NumberOfTimes.text = string.Format(ed.GetLanguageData("system_615"), ed.selectGashaData.play_count.ToString());
            body.text = ed.selectGashaData.body;
            useJewelNum.text = string.Format("{0} {1}", isFreeGasha ? "-" : ed.selectGashaData.used.ToString(), ed.GetLanguageData("comnon_name_469"));
            totalJewelNum.text = string.Format("{0} {1}", ed.getPlayerJewel, ed.GetLanguageData("comnon_name_469"));
            error.text = ed.GetLanguageData("system_269");
            bool isOK = true;
            if (!isFreeGasha)
            {
                // Cast-to-int check as on the event page. Example: 0 jewels against a cost of 0
                // gives 0, so the OK object shows.
                int debugResultNum = (int)ed.getPlayerJewel - (int)ed.selectGashaData.used;
                isOK = debugResultNum >= 0;
            }
            gashaOK.SetActive(isOK);
            gashaNG.SetActive(!isOK);
            jewelInfoParent.localPosition = !isOK ? new Vector3(0, 21) : new Vector3(0, 21);


        }
    }
    /// <summary>
    /// Page shown for TransitMode.Gasha_TutorialGashaConfirm. It only fills its labels and toggles
    /// the confirm-page flag between Start and End.
    /// </summary>
    public class PageTutorialGashaConfirm : PageBase {
        private DataTutorialGashaConfirmData tutorialGashaConfirmData
        {
            get
            {
                return gpm.dataTutorialGashaConfirmData;
            }
        }


        public PageTutorialGashaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start() {
            base.Start();
            tutorialGashaConfirmData.SetData();

            mpb.ed.SetConfirmPageFlag(true);
        }

        public override void End() {
            base.End();

            mpb.ed.SetConfirmPageFlag(false);
        }

        public override void Update() {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode) {
            return transitMode == TransitMode.Gasha_TutorialGashaConfirm;
        }

    }
    /// <summary>
    /// Unity runs this as a coroutine. The ConnectOpen call here is matched by the ConnectClose
    /// after the banners are built, so everything in between runs inside that connection state.
    /// </summary>
    private IEnumerator Start()
    {
        cm.ConnectOpen();

        //  共通シーンの最初の処理が終わるまで待つ
        while (SceneManager.isInitializeCommon == false)
        {
            yield return null;
        }
        // Registers all seven pages once. TransitPage later selects among them by asking each
        // page's isOnTransitMode.
        pages.AddPage(new PageGashaTop(this, rootPageGashaTop));
        pages.AddPage(new PageFriendGashaConfirm(this, rootPageFriendGashaConfirm));
        pages.AddPage(new PageRareGashaConfirm(this, rootPageRareGashaConfirm));
        pages.AddPage(new PageEventGashaConfirm(this, rootPageEventGashaConfirm));
        pages.AddPage(new PageTutorialGashaConfirm(this, rootPageTutorialGashaConfirm));
        pages.AddPage(new PageTicketGashaConfirm(this, rootPageTicketGashaConfirm));
        pages.AddPage(new PageTicketGashaTop(this, rootPageTicketGashaTop));

        // ガシャロールリスト作成
        GameObject obj = GameObject.Instantiate(dataGashaData.gashaRollListPrefab);
        Transform trans = obj.transform;
        trans.parent = rootPageGashaTop;
        trans.localScale = UnityEngine.Vector3.one;
        trans.localPosition = new UnityEngine.Vector3(0, 0);
        dataGashaData.rollListAdviser = obj.GetComponent<GashaRollListAdviser>();
        dataGashaData.listContents = dataGashaData.rollListAdviser.contents;
        // The roll list gets the page's arrow objects, so it can show or hide them as it scrolls.
        dataGashaData.rollListAdviser.topArrowButton = dataPageGashaTop.topArrowButton;
        dataGashaData.rollListAdviser.bottomArrowButton = dataPageGashaTop.bottomArrowButton;

        // ticketガシャロールリスト作成
        GameObject obj_2 = GameObject.Instantiate(dataGashaData_2.gashaRollListPrefab);
        Transform trans_2 = obj_2.transform;
        trans_2.parent = rootPageTicketGashaTop;
        trans_2.localScale = UnityEngine.Vector3.one;
        trans_2.localPosition = new UnityEngine.Vector3(0, 0);
        dataGashaData_2.rollListAdviser = obj_2.GetComponent<GashaRollListAdviser>();
        dataGashaData_2.listContents = dataGashaData_2.rollListAdviser.contents;
        dataGashaData_2.rollListAdviser.topArrowButton = dataPageTicketGashaTop.topArrowButton;
        dataGashaData_2.rollListAdviser.bottomArrowButton = dataPageTicketGashaTop.bottomArrowButton;

        // Wrapping is turned off on both lists before any items are placed in them.
        dataGashaData.rollListAdviser.wrapContent.enabled = false;
        dataGashaData_2.rollListAdviser.wrapContent.enabled = false;

        dataPageGashaTop.topArrowButton.SetActive(false);
        dataPageTicketGashaTop.topArrowButton.SetActive(false);

        // Clears the local wait flag and the four dialog and confirm flags before the list is
        // built, because CheckNowGashaListItem reads several of them on the very next frames.
        isWaitOpenTermDialog = false;
        ed.SetTokkouTermDialogFlag(false);
        ed.SetGashaTokkouDialogFlag(false);
        ed.SetConfirmPageFlag(false);
        ed.SetGashaOtherDialogFlag(false);
        // The list must exist before the banner step, because SetBannerGashaData creates one
        // banner per entry of dataPageGashaTop.gashaListItem.
        SetGashaData();
        // The draws' banners are downloaded before they are built.
        bool isBannerLoaded = false;
        SingleObject<SystemOnDemand>.instance.DownloadBanner(() => isBannerLoaded = true, GameConfig.BannerType.GashaBanner, GameConfig.BannerType.GashaTopBanner);
        // Yields one frame at a time until the download callback sets the flag.
        while (!isBannerLoaded)
        {
            yield return null;
        }
        SetBannerGashaData();
        cm.ConnectClose();
        // The page-change button starts fully transparent, with its collider off and its object
        // inactive.
        ButtonChangeButtonHide();
        // After the fade, the starting page comes from CheckStartTransitMode with Gasha_Top as the
        // default. isReady is set only in this callback.
        cm.SceneFadeOut(delegate ()
        {
            TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
            this.isReady = true;
        });
    }

    /// <summary>
    /// Rebuilds the jewel list from scratch. It destroys the old items, creates new ones in type
    /// order (tutorial only in the tutorial; otherwise step-up, daily free, limited, event, rare,
    /// friend, ticket), sorts them by sort number, lays them out and sets the roll list's starting
    /// target.
    /// </summary>
    public void SetGashaData()
    {
        dataGashaData.ResetOpenGashaIdDataList();
        int gashaIndex = 0;

        // 星ガシャ数を計上
        int starGashaCount = nm.startUpData.m_gasha_rare.Values.Count + nm.startUpData.m_gasha_friend.Values.Count;

        // 既に作成されている品目を削除
        foreach (GashaListItem item in dataPageGashaTop.gashaListItem)
        {
            // Each item is unparented before DestroyImmediate, which removes it from the scene at
            // once rather than at the end of the frame.
            item.transform.parent = null;
            DestroyImmediate(item.transform.gameObject);
        }
        dataPageGashaTop.gashaListItem.Clear();

        // The ticket page list is cleared too, although nothing below adds to it.
        foreach (GashaListItem item in dataPageTicketGashaTop.gashaListItem)
        {
            item.transform.parent = null;
            DestroyImmediate(item.transform.gameObject);
        }
        dataPageTicketGashaTop.gashaListItem.Clear();

        // During the tutorial only Tutorial-type rare entries inside their open period are listed,
        // and no tokkou info is attached to them.
        if(ed.isTutorialOpen)
        {
            foreach (Net.GashaRareData g in nm.startUpData.m_gasha_rare.Values)
            {
                if (g != null && (SelectGashaData.GashaType)g.gasha_rare_type == SelectGashaData.GashaType.Tutorial)
                {
                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                    {
                        continue;
                    }

                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData.tutorialGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    dataPageGashaTop.gashaListItem.Add(item);
                    dataGashaData.AddOpenGashaIdData(gashaIndex, g.gasha_rare_id, g.sort_no);
                    gashaIndex++;
                }
            }
        }
        else
        {

            // Step-up draws come first in creation order; the final order comes from the sort
            // after all loops.
            foreach (Net.StepupRareGashaData g in nm.GetOpenGashaStepUp())
            {
                if(g.gashaRareData != null && (SelectGashaData.GashaType)g.gashaRareData.gasha_rare_type == SelectGashaData.GashaType.Stepup)
                {
                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.gashaRareData.op_date, g.gashaRareData.ed_date) == false)
                    {
                        continue;
                    }

                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData.stepupGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    item.SetTokkouInfo(g.gashaRareData.gasha_rare_id, (SelectGashaData.GashaType)g.gashaRareData.gasha_rare_type);

                    dataPageGashaTop.gashaListItem.Add(item);
                    dataGashaData.AddOpenGashaIdData(gashaIndex, g.gashaRareData.gasha_rare_id, g.gashaRareData.sort_no);
                    gashaIndex++;
                }
            }


            foreach (Net.FreeRareGashaData g in nm.GetOpenGashaFree())
            {
                if (g.gashaRareData != null && (SelectGashaData.GashaType)g.gashaRareData.gasha_rare_type == SelectGashaData.GashaType.DailyFree)
                {
                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.gashaRareData.op_date, g.gashaRareData.ed_date) == false)
                    {
                        continue;
                    }

                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData.freeGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    item.SetTokkouInfo(g.gashaRareData.gasha_rare_id, (SelectGashaData.GashaType)g.gashaRareData.gasha_rare_type);

                    dataPageGashaTop.gashaListItem.Add(item);
                    dataGashaData.AddOpenGashaIdData(gashaIndex, g.gashaRareData.gasha_rare_id, g.gashaRareData.sort_no);
                    gashaIndex++;
                }
            }


            // Limited draws are grouped in pairs of types. EventOneMulti and Single are listed
            // only when isPlayRareLimitGasha is true; DailySingle and DailyEventOneMulti only when
            // isPlayRareDayliyGasha is true. Both pairs use the event item prefab.
            foreach (Net.GashaRareData g in nm.startUpData.m_gasha_rare.Values)
            {
                if (g != null)
                {
                    switch ((SelectGashaData.GashaType)g.gasha_rare_type)
                    {
                        case SelectGashaData.GashaType.EventOneMulti:	//期間内1回ガシャ回し放題
                        case SelectGashaData.GashaType.Single:
                            // 期間外ならば無視
                            if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                            {
                                // Inside the switch, continue moves on to the next rare entry in
                                // the foreach, not out of the switch.
                                continue;
                            }
                            // ガシャ回したかどうか
                            if (ed.isPlayRareLimitGasha(g) == false)
                            {
                                continue;
                            }
                            else
                            {
                                // リスト要素作成
                                GameObject obj = GameObject.Instantiate(dataGashaData.eventGashaListItemPrefab);
                                GashaListItem item = obj.GetComponent<GashaListItem>();

                                // セパレータを作成
                                if (gashaIndex != 0)
                                {
                                    item.CreatePartition();
                                }
                                item.Initialize(this, g, gashaIndex - starGashaCount);
                                item.SetTokkouInfo(g.gasha_rare_id, (SelectGashaData.GashaType)g.gasha_rare_type);

                                dataPageGashaTop.gashaListItem.Add(item);
                                dataGashaData.AddOpenGashaIdData(gashaIndex, g.gasha_rare_id, g.sort_no);
                                gashaIndex++;
                            }
                            break;
                        case SelectGashaData.GashaType.DailySingle:	// デイリー1回ガシャ回し放題
                        case SelectGashaData.GashaType.DailyEventOneMulti:  // デイリー期間内1回ガシャ回し放題
                            {
                                // 期間外ならば無視
                                if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                                {
                                    continue;
                                }
                                // ガシャ回したかどうか
                                if (ed.isPlayRareDayliyGasha(g) == false)
                                {
                                    continue;
                                }
                                // リスト要素作成
                                GameObject obj = GameObject.Instantiate(dataGashaData.eventGashaListItemPrefab);
                                GashaListItem item = obj.GetComponent<GashaListItem>();

                                // セパレータを作成
                                if (gashaIndex != 0)
                                {
                                    item.CreatePartition();
                                }
                                item.Initialize(this, g, gashaIndex - starGashaCount);
                                item.SetTokkouInfo(g.gasha_rare_id, (SelectGashaData.GashaType)g.gasha_rare_type);

                                dataPageGashaTop.gashaListItem.Add(item);
                                dataGashaData.AddOpenGashaIdData(gashaIndex, g.gasha_rare_id, g.sort_no);
                                gashaIndex++;
                            }
                            break;


                    }

                }
            }



            // Event draws are listed separately from the limited types, though they use the same
            // event item prefab.
            foreach (Net.GashaRareData g in nm.startUpData.m_gasha_rare.Values)
            {
                if (g != null && (SelectGashaData.GashaType)g.gasha_rare_type == SelectGashaData.GashaType.Event)
                {
                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                    {
                        continue;
                    }

                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData.eventGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    item.SetTokkouInfo(g.gasha_rare_id, (SelectGashaData.GashaType)g.gasha_rare_type);

                    dataPageGashaTop.gashaListItem.Add(item);
                    dataGashaData.AddOpenGashaIdData(gashaIndex, g.gasha_rare_id, g.sort_no);
                    gashaIndex++;
                }
            }

            foreach (Net.GashaRareData g in nm.startUpData.m_gasha_rare.Values)
            {
                if (g != null && (SelectGashaData.GashaType)g.gasha_rare_type == SelectGashaData.GashaType.Rare)
                {
                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                    {
                        continue;
                    }

                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData.rareGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    item.SetTokkouInfo(g.gasha_rare_id, (SelectGashaData.GashaType)g.gasha_rare_type);

                    dataPageGashaTop.gashaListItem.Add(item);
                    dataGashaData.AddOpenGashaIdData(gashaIndex, g.gasha_rare_id, g.sort_no);
                    gashaIndex++;
                }

            }

            // Friend draws are listed without tokkou info and are not added to
            // openGashaIdDataList, so GetOpenGashaIdData cannot select them as the starting item.
            foreach (Net.GashaFriendData g in nm.startUpData.m_gasha_friend.Values)
            {
                if (g != null)
                {
                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                    {
                        continue;
                    }
                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData.friendGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    dataPageGashaTop.gashaListItem.Add(item);
                    gashaIndex++;
                }
            }

            // The state turns True as soon as any non-null ticket entry is returned, before the
            // period check. An entry that is skipped as out of period still leaves the change
            // button visible.
            TicketGashaDatastate = TicketGashaDataState.False_TicketData;
            foreach (Net.GashaTicketOpenData g in ed.GetOpenTicketGasha(TimeUtility.GetNow()))
            {
                if (g != null)
                {
                    // お引き換えするものを持っているかどうか
                    TicketGashaDatastate = TicketGashaDataState.True_TicketData;

                    // 期間外ならば無視
                    if (ed.IsOpenDateTime(g.op_date, g.ed_date) == false)
                    {
                        continue;
                    }

                    // リスト要素作成
                    GameObject obj = GameObject.Instantiate(dataGashaData_2.ticketGashaListItemPrefab);
                    GashaListItem item = obj.GetComponent<GashaListItem>();

                    // セパレータを作成
                    if (gashaIndex != 0)
                    {
                        item.CreatePartition();
                    }
                    item.Initialize(this, g, gashaIndex - starGashaCount);
                    // Ticket items are registered under their ticket id and tagged with the Ticket
                    // type, since ticket entries have no rare type of their own.
                    item.SetTokkouInfo(g.gasha_g_ticket_id, SelectGashaData.GashaType.Ticket);

                    dataPageGashaTop.gashaListItem.Add(item);
                    dataGashaData.AddOpenGashaIdData(gashaIndex, g.gasha_g_ticket_id, g.sort_no);
                    gashaIndex++;
                    
                }
            }

        }

        // SortNoから順番に表示されるよう調整
        dataPageGashaTop.gashaListItem.Sort(GashaListItem.CompareSortNo);
        // After sorting, each item learns its final position and the total count.
        for (int i = 0, imax = dataPageGashaTop.gashaListItem.Count; i < imax; i++)
        {
            dataPageGashaTop.gashaListItem[i].SetNo(i, imax);
        }


        // 作成したボタン情報を元にGameObjectを設置する
        SortGashaListItemObject(dataGashaData.listContents, dataPageGashaTop.gashaListItem, dataGashaData.rollListAdviser.itemSize);


        // 初期表示位置をセット
        dataGashaData.rollListAdviser.Initialize(dataGashaData.GetOpenGashaIdData(ed.GetGashaTartgetId));
        dataGashaData.rollListAdviser.SetWrapCount();

        //上下矢印の処理
        if (dataPageGashaTop.gashaListItem.Count <= 1)
        {
            dataPageGashaTop.topArrowButton.SetActive(false);
            dataPageGashaTop.bottomArrowButton.SetActive(false);

        }
        else
        {
            dataPageGashaTop.topArrowButton.SetActive(false);
            dataPageGashaTop.bottomArrowButton.SetActive(true);
        }
    }

    /// <summary>
    /// Creates one banner per list item, in list order, spaced along x by the banner roll's
    /// itemSize. Example: with itemSize 600, the third banner (index 2) is placed at x 1200.
    /// </summary>
    public void SetBannerGashaData()
    {
        int bannerIndex = 0;
        // こちらで作成したデータをもとにボタンを設置する
        for (int i = 0; i < dataPageGashaTop.gashaListItem.Count; i++)
        {
            BannerGashaBase banner = ResourceManager.CreateObject<BannerGashaBase>(
                dataPageGashaTop.bannerListItemPrefab, dataPageGashaTop.bannerListContents, new Vector3(bannerIndex * dataPageGashaTop.bannerRollListAdviser.itemSize, 0),
                Vector3.one);

            uint type = dataPageGashaTop.gashaListItem[i].gashaType;
            ushort id = dataPageGashaTop.gashaListItem[i].topBannerId;
            var data = ed.GetBannerData(id);

            // Selecting a banner past the end of the list does nothing. If the banner roll is
            // already centered on that index, the jewel roll list is moved to it; otherwise the
            // banner roll centers itself first.
            banner.Initialize(dataPageGashaTop.bannerRollListAdviser, type, data, bannerIndex, delegate (int index) {
                if (index >= dataPageGashaTop.gashaListItem.Count)
                {
                    return;
                }

                // 状況に応じて「必ずきてる子」を変える
                if(dataPageGashaTop.bannerRollListAdviser.isCenterItem(index))
                {
                    // ブレンドしなくてセットすることでドラッグ後の矢印キー感度を適正化
                    dataGashaData.rollListAdviser.SetCenterChild(index);
                }
                else
                {
                    dataPageGashaTop.bannerRollListAdviser.SetCenterChild(index);
                }

            });

            dataPageGashaTop.bannerRollListAdviser.banners.Add(banner);
            bannerIndex++;
        }

        // 両端判定用に追加カウント
        foreach(var banner in dataPageGashaTop.bannerRollListAdviser.banners)
        {
            banner.SetRate(bannerIndex);
        }

        // The banner roll starts on index 0 no matter which target the item roll list was given.
        dataPageGashaTop.bannerRollListAdviser.Initialize(0);
    }

    /// <summary>
    /// Stacks the items downward from the parent's origin, one _size apart. Example: with _size 150
    /// the fourth item (i = 3) sits at y -450. DepthOffSet(i) gives each item its own offset based
    /// on its position.
    /// </summary>
    private void SortGashaListItemObject(Transform _parent , List<GashaListItem> gashaListItems, float _size)
    {
        for (int i = 0; i < gashaListItems.Count; i++)
        {
            Transform trans = gashaListItems[i].transform;
            trans.parent = _parent;
            trans.localScale = UnityEngine.Vector3.one;
            trans.localPosition = new UnityEngine.Vector3(0, i * -_size);

            gashaListItems[i].DepthOffSet(i);
        }
    }

    private void OnEnable()
    {
        // Only when common setup has already finished does re-enabling fade in and transit without
        // rebuilding the pages. Otherwise nothing happens here and the Start coroutine does the
        // transit.
        if (SceneManager.isInitializeCommon)
        {
            // コミュニティページからはじめて戻ってきたときは、pagesのリセットをする必要は無いと判断し、全体の初期化処理などを行わない
            cm.SceneFadeOut(delegate ()
            {
                TransitPage(CheckStartTransitMode(TransitMode.Gasha_Top, ed.transitParam));
                this.isReady = true;
            });

        }
    }

    public override void Awake()
    {
        base.Awake();

        // The scene parameter is set and the banner roll's items are reset before Start builds
        // anything.
        SetParam(SceneList.SceneGacha);

        dataPageGashaTop.bannerRollListAdviser.ResetListItems();
    }

    public void OnDestroy()
    {
        // Only the references are cleared. The item and banner objects themselves are not
        // destroyed here.
        dataPageGashaTop.gashaListItem.Clear();
        dataPageGashaTop.bannerRollListAdviser.banners.Clear();

        dataPageTicketGashaTop.gashaListItem.Clear();
    }

    protected override void Update()
    {
        base.Update();

        // Runs after the base update, so the term-dialog check sees this frame's page state.
        CheckNowGashaListItem();
    }

    // 注意事項ボタンを押した時の処理
    public void OnClickAgreementButton()
    {
        // SEを鳴らす
        am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // 注意事項ダイアログが開いている間は、パワーボタンを押せ無いようにする（処理と2重に押せてしまうため）
        ed.SetGashaOtherDialogFlag(true);
        // The close callback clears the other-dialog flag before closing the dialog.
        cm.AgreementConfirmOpen(ed.GetLanguageData("system_588"), () => {
            ed.SetGashaOtherDialogFlag(false);
            cm.CloseDialog();
        });
    }

    /// <summary>
    /// Reloads the gacha scene with the opposite top page's transit mode and plays the select
    /// sound.
    /// </summary>
    public void OnclickChangeGashaPage()
    {
        switch (ChangeGashaPagemode)
        {
            case ChangeGashaPageMode.Page_Jewel:
                //チケットガシャトップへ遷移
                sm.LoadScene(SceneList.SceneGacha, TransitMode.TicketGasha_Top, false);
                am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
                break;
            case ChangeGashaPageMode.Page_Ticket:
                //ジュエルガシャトップへ遷移
                sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
                am.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
                break;
        }
    }

    /// <summary>
    /// In the tutorial the stored mode and icons are left untouched. On the ticket top,
    /// Jewel_FPoint is shown and Ticket hidden; on the jewel top, the reverse. Any other transit
    /// mode leaves the state unchanged.
    /// </summary>
    public void ChangeButtonReset()
    {
        // チュートリアル中は動作しないようにする
        if (ed.isTutorialOpen)
            return;

        switch (transitMode)
        {
            case TransitMode.TicketGasha_Top:
                // ジュエルページへのボタンを追加
                ChangeButtonDataInput(ChangeGashaPageMode.Page_Ticket, true, false);
                break;
            case TransitMode.Gasha_Top:
                // チケットページへのボタンを追加
                ChangeButtonDataInput(ChangeGashaPageMode.Page_Jewel, false, true);
                break;
        }
    }

    public void ChangeButtonDataInput(ChangeGashaPageMode PageMode, bool JF_State, bool T_State)
    {
        ChangeGashaPagemode = PageMode;
        Jewel_FPoint.SetActive(JF_State);
        Ticket.SetActive(T_State);
    }

    /// <summary>
    /// Each call moves the alpha by 0.085. From 0, the twelfth call reaches 1.02 and the fade-in
    /// stops; from 1, the twelfth call reaches -0.02 and the object is deactivated. The
    /// ticket-state switch that follows then overrides the collider and active state, showing the
    /// button whenever ticket data exists, even while it is fading out.
    /// </summary>
    public void ButtonChangeButtonProcessing()
    {
        switch (transitMode)
        {
            case TransitMode.Gasha_Top:
            case TransitMode.TicketGasha_Top:
                ButtonChangeButon_Collider.enabled = true;
                ButtonChangeButonObject.SetActive(true);
                if (ButtonChangeButtonUiPanel.alpha < 1)
                {
                    ButtonChangeButtonUiPanel.alpha += 0.0850000f;
                }
                break;
            default:
                if (ButtonChangeButtonUiPanel.alpha > 0)
                {
                    ButtonChangeButtonUiPanel.alpha -= 0.0850000f;
                }

                if (ButtonChangeButtonUiPanel.alpha <= 0)
                {
                    ButtonChangeButon_Collider.enabled = false;
                    ButtonChangeButonObject.SetActive(false);
                }
                break;
        }

        // Runs after the fade step, so ticket availability decides the button's collider and
        // active state on every call.
        switch (TicketGashaDatastate)
        {
            case TicketGashaDataState.False_TicketData:
                // チケットを引き換えるものがない場合消す
                ButtonChangeButon_Collider.enabled = false;
                ButtonChangeButonObject.SetActive(false);
                break;
            case TicketGashaDataState.True_TicketData:
                // チケットを引き換えるものがあったら出す
                ButtonChangeButon_Collider.enabled = true;
                ButtonChangeButonObject.SetActive(true);
                break;
        }

        ChangeButtonReset();
    }

    public void ButtonChangeButtonHide()
    {
        // Unlike the fade-out in ButtonChangeButtonProcessing, this hides the button in one step.
        ButtonChangeButtonUiPanel.alpha = 0;
        ButtonChangeButon_Collider.enabled = false;
        ButtonChangeButonObject.SetActive(false);
    }

    public void OnClickGashaButton()
    {

    }


    public void OpenTicketGashaConfirm()
    {
        // Each Open*Confirm method reloads the gacha scene with the matching confirm transit,
        // which in turn activates that confirm page.
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TicketGashaConfirm, false);
    }

    public void OpenFriendGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm, false);
    }

    public void OpenRareGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);
    }

    public void OpenEventGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_EventGashaConfirm, false);
    }

    public void OpenTutorialGashaConfirm()
    {
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_TutorialGashaConfirm, false);
    }

    public void OnClickBackFriendGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        // Plays the cancel sound and returns to Gasha_Top.
        sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
    }

    public void OnClickBackTicketGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        if (ChangeGashaPagemode == ChangeGashaPageMode.Page_Ticket || PageTicketGashaConfirmObject.activeInHierarchy == true)
        {
            sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
        }
        else
        {
            sm.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
        }

    }

    public void OnClickMoveShopRareGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // The three OnClickMoveShop methods do the same thing: play the select sound and load the
        // shop menu top.
        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false);

    }

    public void OnClickMoveShopEventGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false);

    }

    public void OnClickMoveShopTutorialGashaConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop, false);
    }

    /// <summary>
    /// The checks run in a fixed order: first the action gate, then the term dialog when
    /// IsChangeTokkou is true, then the end notice. Only when none of these stop the click is the
    /// request chosen by draw type. Friend and ticket draws have their own handlers, and a type not
    /// listed in the switch sends nothing.
    /// </summary>
    public void OnClickGashaStart()
    {
        if(IsEnableGashaAction() == false)
        {
            return;
        }

        // ガシャ選択と、ガシャ想定演出のキャラ選択を行なっていたら、それをもとにdialogを表示する
        if (ed.IsChangeTokkou(ed.selectGashaData.gasha_type, ed.selectGashaData.gasha_id)) {
            ed.SetTokkouTermDialogFlag(true);

            OpenTokkouTermDialog();
            return;
        }

        // 特務の期間終了告知仕様
        if (ed.IsOpenEndTokkouNoticeDialog(ed.selectGashaData)) {
            ed.OpenEndTokkouNoticeDialog();
            return;
        }

        switch (ed.selectGashaData.gasha_type)
        {
            case SelectGashaData.GashaType.Rare:
                StartRareGasha();
                break;
            case SelectGashaData.GashaType.Stepup:
                StartStepupGasha();
                break;
            case SelectGashaData.GashaType.Event:
                StartEventGasha();
                break;
            case SelectGashaData.GashaType.Tutorial:
                StartTutorialGasha();
                break;
            // The four limited types all go through StartEventOneMultiGasha, which sends the same
            // event request as StartEventGasha.
            case SelectGashaData.GashaType.EventOneMulti:
                StartEventOneMultiGasha();
                break;
            case SelectGashaData.GashaType.DailySingle:	// デイリー1回ガシャ回し放題
                StartEventOneMultiGasha();
                break;
            case SelectGashaData.GashaType.DailyEventOneMulti:    // デイリー期間内1回ガシャ回し放題
                StartEventOneMultiGasha();
                break;
            case SelectGashaData.GashaType.Single:    // 期間内1回ガシャ回し放題
                StartEventOneMultiGasha();
                break;
            case SelectGashaData.GashaType.DailyFree: //デイリー無料
                StartFreeGasha();
                break;
        }
    }

    public void OnClickFriendGashaStart()
    {
        // The flag is set before the action gate, so it stays set even when the click is refused.
        ed.isDisableBeginnerAchievement = true;

        if (IsEnableGashaAction() == false)
        {
            return;
        }
        nm.FriendGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, delegate (Net.CommonData res) {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }

    public void OnClickTicketGashaStart()
    {
        ed.isDisableBeginnerAchievement = true;

        if (IsEnableGashaAction() == false)
        {
            return;
        }

        // The ids and the cost are narrowed to ushort for this request.
        nm.TicketGasha((ushort)ed.selectGashaData.gasha_id, (ushort)ed.selectGashaData.g_ticket_id, (ushort)ed.selectGashaData.used, delegate (Net.CommonData res) {

            // お引き換えするガシャが無くなったらfalseを返す
            bool b = ed.IsExistOpenTicketGasha(TimeUtility.GetNow());
            // The ticket state is refreshed from the current time before the status check, and the
            // negation of the result is passed along with the status code, so the check knows when
            // no ticket draw remains open.
            TicketGashaDatastate = (b ? TicketGashaDataState.True_TicketData : TicketGashaDataState.False_TicketData);

            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code, !b))
            {
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }

    /// <summary>
    /// Refuses an action when the character list is full, while a connection is open, or during a
    /// screen transition, checked in that order.
    /// </summary>
    private bool IsEnableGashaAction()
    {
        // マックスキャラ数を超えていたらガシャを回せないように
        if(um.CheckCharaListFull(null))
        {
            return false;
        }

        // 通信中なら操作できないように制限する
        if(sm.isConnectOpen)
        {
            return false;
        }

        // 画面遷移中ならば操作できないように制限する
        if (sm.isTransitMaskCollider)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each Start* method follows one pattern: it sets the flag, sends the request for the selected
    /// draw, and only when the response status is OK clears the first-free count, plays the
    /// mode-change sound and loads the gacha view scene.
    /// </summary>
    public void StartRareGasha()
    {
        ed.isDisableBeginnerAchievement = true;

        nm.RareGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, delegate (Net.CommonData res) {
            if (NetworkManager.IsGashaResponseOk((StatusCode) res.status_code)) {

                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);

                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });

    }
    public void StartStepupGasha()
    {
        ed.isDisableBeginnerAchievement = true;

        // The step-up request also carries the selected step-up id ahead of the draw id.
        nm.StepUpGasha(ed.selectGashaData.gasha_stepup_id, ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, delegate (Net.CommonData res) {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);

                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }
    public void StartEventGasha()
    {
        ed.isDisableBeginnerAchievement = true;

        nm.EventGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, delegate (Net.CommonData res) {
            if (NetworkManager.IsGashaResponseOk((StatusCode) res.status_code)) {

                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);

                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }
    public void StartTutorialGasha()
    {
        ed.isDisableBeginnerAchievement = true;

        nm.TutorialGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, delegate (Net.CommonData res) {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);

                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }

    public void StartEventOneMultiGasha()
    {
        ed.isDisableBeginnerAchievement = true;

        nm.EventGasha(ed.selectGashaData.gasha_id, ed.selectGashaData.play_count, ed.selectGashaData.used, delegate (Net.CommonData res)
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);

                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }

    public void StartFreeGasha()
    {
        ed.isDisableBeginnerAchievement = true;

        // The free request sends the free id and the draw id, with no play count or cost.
        nm.FreeGasha(ed.selectGashaData.gasha_free_id, ed.selectGashaData.gasha_id, delegate(Net.CommonData res)
        {
            if (NetworkManager.IsGashaResponseOk((StatusCode)res.status_code))
            {
                ed.deletefirstFreeGashaCount(ed.selectGashaData.gasha_id);

                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                sm.LoadScene(SceneList.SceneGashaView, TransitMode.GashaView_Top, false);
            }
        });
    }

    /// <summary>
    /// Moves the roll list of the current page mode up by one. At index 0 it returns without
    /// moving, so the list never goes below its first item.
    /// </summary>
    public void OnClickTopArrowButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        switch (ChangeGashaPagemode)
        {
            case ChangeGashaPageMode.Page_Jewel:
                int target = dataGashaData.rollListAdviser.target;
                target--;
                if (target < 0)
                {
                    return;
                }
                dataGashaData.rollListAdviser.SetCenterChild(target);
                break;

            case ChangeGashaPageMode.Page_Ticket:
                int target_2 = dataGashaData_2.rollListAdviser.target;
                target_2--;
                if (target_2 < 0)
                {
                    return;
                }
                dataGashaData_2.rollListAdviser.SetCenterChild(target_2);
                break;
        }
    }

    /// <summary>
    /// Moves down by one, bounded by the item count of the current page. Example: with 4 items and
    /// target 3, the new target 4 is out of range and nothing moves.
    /// </summary>
    public void OnClickBottomArrowButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        switch (ChangeGashaPagemode)
        {
            case ChangeGashaPageMode.Page_Jewel:
                int target = dataGashaData.rollListAdviser.target;
                target++;
                if (target >= dataPageGashaTop.gashaListItem.Count)
                {
                    return;
                }
                dataGashaData.rollListAdviser.SetCenterChild(target);
                break;

            case ChangeGashaPageMode.Page_Ticket:
                int target_2 = dataGashaData_2.rollListAdviser.target;
                target_2++;
                if (target_2 >= dataPageTicketGashaTop.gashaListItem.Count)
                {
                    return;
                }
                dataGashaData_2.rollListAdviser.SetCenterChild(target_2);
                break;
        }
    }

    /// <summary>
    /// The early return covers missing references, an open network error dialog and a running
    /// tutorial, so none of the term-dialog logic runs in those states.
    /// </summary>
    private void CheckNowGashaListItem()
    {
        if (dataGashaData == null ||
                dataGashaData.rollListAdviser == null ||
                dataPageGashaTop == null ||
                dataPageGashaTop.gashaListItem == null ||
                cm.isOpenNetworkErrorDialogOpen || SingleObject<TutorialManager>.instance.isTutorialPlay) {
            return;
        }

        // Retries a deferred term dialog once nothing is blocking it, and clears the wait flag
        // after opening it.
        if (isWaitOpenTermDialog && ed.isViewTokkouTermDialog) {
            if (sm.isConnectOpen || sm.isTransitMaskCollider || ed.IsOpenOtherDialog()) {
                return;
            }
            OpenTokkouTermDialog();
            isWaitOpenTermDialog = false;
        }

        // 斜めスワイプで動いているとき右にスワイプしてるとき左、左にスワイプしてるとき右が変わってしまうため選択状態が残るときがある
        // この処理で対策をとる

        int target = dataGashaData.rollListAdviser.target;
        // beforeTarget only follows targets that are valid list indices. Moving away from the item
        // that raised the deferred dialog drops the request and clears its flag.
        if (target != beforeTarget && target < dataPageGashaTop.gashaListItem.Count) {
            beforeTarget = target;

            // すでに選択したガシャほかのガシャに移動された場合はダイアログを閉じる
            if (isWaitOpenTermDialog) {
                isWaitOpenTermDialog = false;
                ed.SetTokkouTermDialogFlag(false);
            }
        }

        // No new check runs while either tokkou dialog is showing.
        if (ed.isViewTokkouTermDialog || ed.isViewGashaTokkouDialog) {
            return;
        }

        if (!ed.isViewConfirmPage && beforeTarget >= dataPageGashaTop.gashaListItem.Count) {
            return;
        }
        // On a confirm page the draw type and id come from the selected draw; otherwise they come
        // from the centered list item at beforeTarget.
        SelectGashaData.GashaType type = ed.isViewConfirmPage ? ed.selectGashaData.gasha_type :  dataPageGashaTop.gashaListItem[beforeTarget].gashaRareType;
        uint gachaId = ed.isViewConfirmPage ? ed.selectGashaData.gasha_id : dataPageGashaTop.gashaListItem[beforeTarget].gashaId;

        if (ed.IsChangeTokkou(type, gachaId)) {
            ed.SetTokkouTermDialogFlag(true);

            // When a connection, a transit mask or another dialog is active, the dialog is only
            // deferred, and the flag stays raised so the retry at the top of this method can open
            // it.
            if (sm.isConnectOpen || sm.isTransitMaskCollider || ed.IsOpenOtherDialog()) {
                isWaitOpenTermDialog = true;
            } else {
                OpenTokkouTermDialog();
            }
        }
    }

    /// <summary>
    /// Any open description page is closed before the confirm dialog appears. Confirming loads the
    /// home scene and then clears the term flag.
    /// </summary>
    private void OpenTokkouTermDialog()
    {
        // 説明ページが開いていれば閉じる
        if (SingleObject<SceneManager>.instance.tm.IsOpenDescriptionPage()) {
            SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
        }
        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.EndTokkouTerm, (System.Action closeDialog) => {
            closeDialog.Invoke();
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
            ed.SetTokkouTermDialogFlag(false);
        });
    }

    public void OnClickConfirmTokkouButton() 
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // 再生するのに必要なステージを獲得しているキャラクターだけを表示する
        List<ExternalData.TokkouCharaWithStage> tokkouCharas = new List<ExternalData.TokkouCharaWithStage>();

        // Looks up the tokkou info for the selected draw's type. The character list is filled only
        // when that info holds the selected draw id and IsExistTokkou reports tokkou characters.
        Dictionary<uint, ExternalData.GashaEmissionTokkouInfo> infos = ed.GetGashaTokkouList(ed.selectGashaData.gasha_type);

        //　想定演出キャラが存在しているか確認する
        if (infos.ContainsKey(ed.selectGashaData.gasha_id) && infos[ed.selectGashaData.gasha_id].IsExistTokkou())
        {
            List<ExternalData.TokkouCharaWithStage> stagesCharaIds = ed.GetTokkouStageInChara();
            foreach (var data in stagesCharaIds) {
                // Keeps only characters from GetTokkouStageInChara whose unit id is in the draw's
                // tokkou set.
                if(!infos[ed.selectGashaData.gasha_id].IsContainIdTokkouChara(data.unit.id)) {
                    continue;
                }
                tokkouCharas.Add(data);

            }
        }

        // The filtered list replaces the stored one even when it is empty. An empty list opens the
        // NotExistEmissionTokkou dialog instead of the character list.
        ed.gashaTokkouCharas = tokkouCharas;

        if (ed.gashaTokkouCharas.Count > 0) {

            //　ステージ開放チェックあり
            cm.OpenTokkouGashaCharaListWithStage(ed.selectGashaData.gasha_type, ed.selectGashaData.gasha_id, true);
        } else {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotExistEmissionTokkou, (System.Action closeDialog) => {
                closeDialog.Invoke();
            });
        }
    }
}
