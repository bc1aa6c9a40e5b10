/*
 * Runs the mix (合成) screen. A coroutine waits for common initialization, registers a top page and
 * two confirmation pages, then fades out and moves to the starting mode. The mix button runs a
 * chain of checks: level max, favorites, ability max, plus-value caps, luck, then rare materials.
 * Each check either calls its success callback at once or opens a dialog whose Yes goes on with
 * the chain. Only when every step passes does MixStart send the growth request, and an accepted
 * response loads the unit detail scene. The confirmation pages store their dialog data in Open
 * before transiting and read it back in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;

public class MixPageManager : ManagerPageBase {
	
	public Transform rootPageMixTop;
	public Transform rootPagePageMixRareConfirm;
	public Transform rootPagePageMixFavoriteConfirm;

	// ページ情報変数
	public PageMixTop pageMixTop;
	public PageMixRareConfirm pageMixRareConfirm;
	public PageMixFavoriteConfirm pageMixFavoriteConfirm;

	/// <summary>
	/// Set in MixStart once the growth request is about to be sent and cleared in OnEnable; while
	/// it is set, OnClickSelectMaterialCharas does nothing.
	/// </summary>
	bool mixStart;

	public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;
	public DataPageMixRareConfirm dataPageMixRareConfirm;
	public DataPageMixTop dataPageMixTop;

	public override void Awake() {
		base.Awake();
		SetParam(SceneList.SceneMix);
	}   

	/// <summary>
	/// Polls one frame at a time until SceneManager.isInitializeCommon is true, then registers all
	/// three pages before the first transition can select one. isReady becomes true only inside the
	/// fade callback, after the starting mode has been chosen by CheckStartTransitMode from Mix_Top
	/// and ed.transitParam.
	/// </summary>
	IEnumerator Start() {
		while(!SceneManager.isInitializeCommon){
			yield return null;
		}
		pages.AddPage( pageMixTop = new PageMixTop(this, rootPageMixTop) );
		pages.AddPage( pageMixRareConfirm = new PageMixRareConfirm(this, rootPagePageMixRareConfirm) );
        pages.AddPage( pageMixFavoriteConfirm = new PageMixFavoriteConfirm(this, rootPagePageMixFavoriteConfirm) );
		// とりあえず一度だけ暗幕
		cm.SceneFadeOut(()=>{
			// Transitを開始する。
			TransitPage(CheckStartTransitMode(TransitMode.Mix_Top, ed.transitParam));
			isReady = true;
		});
		yield break;
	}

	/// <summary>
	/// Resets mixStart and re-enables telops on every enable. On the first enable, common
	/// initialization may still be pending and Start does the fade. On later enables, with
	/// initialization done, this fades out, marks the manager ready and calls CharaNextStepWindow.
	/// </summary>
	void OnEnable() {
		mixStart = false;
		ed.isDisableTelop = false;
		if (SceneManager.isInitializeCommon) {
			cm.SceneFadeOut(()=>{
				isReady = true;
				cm.CharaNextStepWindow(this);
			});
		}
	}

    /// <summary>
    /// Holds what the favorite confirmation shows: the selected character numbers, the title and
    /// body text, and the action run when the dialog is confirmed.
    /// </summary>
    public class DataPageMixFavoriteConfirm
    {
        public List<ulong> charas = new List<ulong>();
        public string title = string.Empty;
        public string body = string.Empty;
        public System.Action callback;
    }

    /// <summary>
    /// Page that is on only in Mix_FavoriteConfirm. Start dereferences MixFavoriteConfirm, which
    /// stays null until Open fills it, so this page has to be entered through Open rather than by
    /// transiting to the mode directly.
    /// </summary>
    [System.Serializable]
    public class PageMixFavoriteConfirm : PageBase
    {
        public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root)
        : base(mpb, root) { }

        public DataPageMixFavoriteConfirm MixFavoriteConfirm { get; set; }

        public override void Start()
        {
            base.Start();
            mpb.cm.pageManager.pageMixFavoriteConfirm.Open(
                MixFavoriteConfirm.charas,
                MixFavoriteConfirm.title,
                MixFavoriteConfirm.body,
                delegate (System.Action closeDialog)
                {
                    // The dialog passes in its own close action; the stored callback runs first
                    // and the dialog is closed after it.
                    MixFavoriteConfirm.callback();
                    closeDialog();
                });
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Mix_FavoriteConfirm == transitMode;
        }

        public void Open(List<ulong> _charas, string _title, string _body, System.Action _callback)
        {
            MixFavoriteConfirm = new DataPageMixFavoriteConfirm();
            MixFavoriteConfirm.charas = _charas;
            MixFavoriteConfirm.title = _title;
            MixFavoriteConfirm.body = _body;
            MixFavoriteConfirm.callback = _callback;
            mpb.sm.TransitTo(TransitMode.Mix_FavoriteConfirm);
        }

        /// <summary>
        /// Copies the on/off state into every tween of the page and clears prevTween; when tweens
        /// is null, only the flags change.
        /// </summary>
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (Tween t in tweens)
                {
                    t.isOn = this.isOn;
                }
            }
        }
    }


    /// <summary>
    /// Data for the rare confirmation: the rare materials to list, the texts, and separate actions
    /// for Yes and No.
    /// </summary>
    public class DataPageMixRareConfirm {
        public List<CharaMaterialData> charas = new List<CharaMaterialData>();
        public string title = string.Empty;
        public string body = string.Empty;
        public System.Action yesCallback;
        public System.Action noCallback;
    }

    /// <summary>
    /// Same pattern as the favorite page, but on only in Mix_RareConfirm and with one callback per
    /// answer; MixRareConfirm must be set through Open before Start reads it.
    /// </summary>
    [System.Serializable]
    public class PageMixRareConfirm : PageBase {

        public PageMixRareConfirm(ManagerPageBase mpb, Transform root)
            :base(mpb, root) { }

        public DataPageMixRareConfirm MixRareConfirm { get; set; }

        public override void Start()
        {
            base.Start();
            mpb.cm.pageManager.pageMixRareConfirm.Open(
                MixRareConfirm.charas,
                MixRareConfirm.title,
                MixRareConfirm.body,
                // yes
                delegate (System.Action closeDialogYes)
                {
                    // Each answer runs its stored callback before closing the dialog.
                    MixRareConfirm.yesCallback();
                    closeDialogYes();
                },
                // no
                delegate(System.Action closeDialogNo)
                {
                    MixRareConfirm.noCallback();
                    closeDialogNo();
                });
        }

        public override void End(){
            base.End();
        }

        public override void Update(){
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode){
            return TransitMode.Mix_RareConfirm == transitMode;
        }

        public void Open(List<CharaMaterialData> _charas, string _title, string _body, System.Action _yesCallback, System.Action _noCallback) {
            // A fresh data object replaces any earlier one, so callbacks from a previous opening
            // are not kept.
            MixRareConfirm = new DataPageMixRareConfirm();
            MixRareConfirm.charas = _charas;
            MixRareConfirm.title = _title;
            MixRareConfirm.body = _body;
            MixRareConfirm.yesCallback = _yesCallback;
            MixRareConfirm.noCallback = _noCallback;
            mpb.sm.TransitTo(TransitMode.Mix_RareConfirm);
        }        

        protected override void OnChange(bool isOn){
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (Tween t in tweens)
                {
                    t.isOn = this.isOn;
                }
            }
        }
    }

    /// <summary>
    /// Plays the select sound and switches to the unit scene in Unit_MixSelect mode.
    /// </summary>
    public void OnClickChangeButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect);
	}

	public void OnClickMaterialAllClearButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Clears every selection in ed and then redraws the top page; UpdateParam uses the unit
		// detail object created in PageMixTop.Start.
		ed.ClearAllSelectCharaData();
		pageMixTop.UpdateParam();
	}

	public void OnClickSelectMaterialCharas() {
		if(this.mixStart) {
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixAddMulti);
    }

    //お気に入りチェック
    private bool CheckFavoriteChara()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Returns true when no selected character is a favorite, so the chain continues. Otherwise
        // it opens the favorite confirmation and returns false, which stops the mix chain. The
        // dialog's callback only closes it and returns to Mix_Top, so accepting it does not resume
        // the mix.
        List<ulong> charaList = ed.GetSelectFavoriteCharas();
        if (charaList.Count > 0)
        {
            pageMixFavoriteConfirm.Open(
                  charaList
                , ed.GetLanguageData("common_name_248")
                , ed.GetLanguageData("system_560")
                , delegate ()
                {
                    cm.pageManager.pageMixFavoriteConfirm.Close();
                    sm.TransitTo(TransitMode.Mix_Top);
                }
            );
            return false;
        }

        return true;
    }


    //レアチェック
    private bool CheckSelectRareChara(List<CharaMaterialData> _charas, System.Action _successed, System.Action _failed)
    {

        // An empty list goes straight to _successed. Otherwise the rare dialog opens and the
        // method returns before the player answers, so the real outcome comes through the
        // callbacks; the returned flag only records a No that ran before returning.
        bool check = true;
        if ( _charas.Count < 1 ) {
            _successed();
        } else {
            string title = ed.GetLanguageData("common_name_248");
            // The message is formatted with 3u, the same value the mix button passes to
            // GetSelectRareMaterials.
            string body = string.Format(ed.GetLanguageData("system_791"), 3u);
            pageMixRareConfirm.Open(
                _charas,
                title,
                body,
                delegate () {
                    _successed();
                },
                delegate () {
                    check = false;
                    _failed();
                }
            );
        }

        return check;
    }



    /// <summary>
    /// 能力値MAXチェック.
    /// </summary>
    /// <returns> <c>true</c>, if character ability max was checked, <c>false</c> otherwise.</returns>
    /// <param name="successed">Successed.</param>
    /// <param name="failed">Failed.</param>
    private bool CheckCharaAbilityMax(System.Action _successed, System.Action _failed)
    {
        // With no base character selected this returns false without calling either callback, so
        // the chain ends with no dialog.
        if (ed.selectCharaData == null) return false;

        bool check = true;
        // The dialog appears only when both IsAbilityMax and IsOverAbilityValue are true. For
        // example, at max but not over gives b = false, and the chain continues at once.
        bool b = ed.IsAbilityMax(ed.selectCharaData.chara_no);
        b &= ed.IsOverAbilityValue(ed.selectCharaData.chara_no);
        if (!b)
        {
            _successed();
        }
        else
        {
            cm.OpenCommonDialog(
                CommonManager.CommonDialogType.AbilityMaxCharaMixConfirmation,
                delegate (System.Action yesDialog)
                {
                    // Yes closes the dialog first and then runs _successed, which may open the
                    // next check's dialog. No sets check, closes the dialog and runs _failed.
                    yesDialog();
                    _successed();
                },
                delegate (System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }

        return check;
    }

    /// <summary>
    /// レベルMAXチェック
    /// </summary>
    /// <returns></returns>
    private bool CheckCharaLevelMax(System.Action _successed, System.Action _failed)
    {
        // Same null rule and dialog shape as the ability check, but decided by IsLevelMax alone;
        // this check runs first, before the favorite check.
        if (ed.selectCharaData == null) return false;

        bool check = true;
        bool b = ed.IsLevelMax(ed.selectCharaData.chara_no);
        if (!b)
        {
            _successed();
        }
        else
        {
            cm.OpenCommonDialog(
                CommonManager.CommonDialogType.LvMaxCharaMixConfirmation,
                delegate(System.Action yesDialog)
                {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }

        return check;
    }

    /// <summary>
    /// プラス値上限チェック
    /// </summary>
    /// <returns></returns>
    private bool CheckCharaPlusMax(System.Action _successed, System.Action _failed)
    {
        if (ed.selectCharaData == null) return false;

        bool check = true;
        bool b_hp, b_power, b_speed, b_timing;
        // Each combination of b_hp, b_power and b_timing maps to exactly one outcome. None set
        // continues at once; one or two set pick the matching dialog; all three fall to the else
        // branch with PlusMaxCharaMixConfirmation. For example, b_hp and b_power true with
        // b_timing false opens HpPowerMaxCharaMixConfirmation.
        ed.IsOverPlusValue(ed.selectCharaData.chara_no, out b_hp, out b_power, out b_speed, out b_timing);
        if (!b_hp&&!b_power&&!b_timing)
        {
            _successed();
        }
        else if(b_hp && !b_power && !b_timing) {
            // Unlike the other checks, these dialogs go through OpenCustumDialog rather than
            // OpenCommonDialog.
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.HpMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }
        else if(!b_hp && b_power && !b_timing) {
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.PowerMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }
        else if(!b_hp && !b_power && b_timing) {
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.SpeedMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }
        else if(b_hp && b_power && !b_timing) {
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.HpPowerMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }
        else if(b_hp && !b_power && b_timing) {
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.HpSpeedMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }
        else if(!b_hp && b_power && b_timing) {
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.PowerSpeedMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }
        else {
            cm.OpenCustumDialog(
                CommonManager.CommonDialogType.PlusMaxCharaMixConfirmation,
                delegate (System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }

        return check;
    }
    /// <summary>
    /// 幸運値MAXチェック
    /// </summary>
    /// <returns></returns>
    private bool CheckCharaLuckMax(System.Action _successed, System.Action _failed) {
        if (ed.selectCharaData == null) return false;

        bool check = true;
        bool b = ed.IsLuckMax(ed.selectCharaData.chara_no);
		// There are three cases. Not over continues at once; over but not at max opens
		// LuckOverCharaMixConfirmation; at max and over opens LuckMaxCharaMixConfirmation. For
		// example, IsLuckMax false and IsOverLuck true give b = false and isOver = true, so the
		// LuckOver dialog opens.
		bool isOver = ed.IsOverLuck(ed.selectCharaData.chara_no);
        b &= isOver;
		if(!b) {
			if (!isOver) {
				_successed();
			} else {
				cm.OpenCommonDialog(
					CommonManager.CommonDialogType.LuckOverCharaMixConfirmation,
					delegate(System.Action yesDialog) {
						yesDialog();
						_successed();
					},
					delegate(System.Action noDialog)
					{
						// 戻るボタン
						check = false;
						noDialog();
						_failed();
					}
				);
			}
        } else {
            cm.OpenCommonDialog(
                CommonManager.CommonDialogType.LuckMaxCharaMixConfirmation,
                delegate(System.Action yesDialog) {
                    yesDialog();
                    _successed();
                },
                delegate(System.Action noDialog)
                {
                    // 戻るボタン
                    check = false;
                    noDialog();
                    _failed();
                }
            );
        }

        return check;
    }


    /// <summary>
    /// 合成
    /// </summary>
    public void OnClickMixStartButton() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// The favorite check is synchronous and, when it returns false, this callback just
		// returns, leaving that dialog to lead back to Mix_Top. If selectCharaData is null, the
		// level check calls neither delegate and nothing after it runs. Every failure delegate
		// closes the rare confirmation page and goes to Mix_Top.
		CheckCharaLevelMax(
			delegate (){
				if (!CheckFavoriteChara()) {
					return;
				}
				//能力値MAXかチェック
				CheckCharaAbilityMax(
					delegate () {
						CheckCharaPlusMax(
							delegate () {
								CheckCharaLuckMax(
									delegate () {
										// レアキャラクタチェック.
										List<CharaMaterialData> charalist = ed.GetSelectRareMaterials(3u);
										CheckSelectRareChara(
											charalist,
											delegate () {
												MixStart();
											},
											delegate () {
												cm.pageManager.pageMixRareConfirm.Close();
												sm.TransitTo(TransitMode.Mix_Top);
											}
										);
									},
									delegate () {
										cm.pageManager.pageMixRareConfirm.Close();
										sm.TransitTo(TransitMode.Mix_Top);
									}
								);
							},
							delegate () {
								cm.pageManager.pageMixRareConfirm.Close();
								sm.TransitTo(TransitMode.Mix_Top);
							}
						);
					},
					delegate () {
						cm.pageManager.pageMixRareConfirm.Close();
						sm.TransitTo(TransitMode.Mix_Top);
					}
				);
			},
			delegate () {
				cm.pageManager.pageMixRareConfirm.Close();
				sm.TransitTo(TransitMode.Mix_Top);
			}
		);
    }

    /// <summary>
    /// MixStart relies on this to refuse a new growth request while sm.isConnectOpen is set.
    /// </summary>
    private bool IsEnableAction(){
        if(sm.isConnectOpen){
            //錬金でサーバ通信が走ってたら抜ける
            return false;
        }
        return true;
    }

    public void MixStart() {
        if(IsEnableAction()){
            // mixStart and isDisableTelop are set before the request is sent, and OnEnable resets
            // both.
            this.mixStart = true;

            ed.isDisableTelop = true;

            // チームステータスを成長済みにする
            List<uint> camp_growth_id_list = new List<uint>();
            // Null entries in m_camp_growth are skipped; an empty map sends an empty id array.
            foreach (Net.GrowthCampData growth_camp in nm.startUpData.m_camp_growth.Values)
            {
                if (growth_camp !=null)
                {
                    camp_growth_id_list.Add(growth_camp.camp_growth_id);
                }
            }

            nm.CharaGrowth(
                ed.selectCharaData.chara_no, 
                ed.selectCharaNoList.ToArray(), 
                ed.selectMaterialNoList, 
                ed.getMixCost, 
                camp_growth_id_list.ToArray(), 
                delegate (CommonData res) {
                    // Only a status accepted by IsConflictResponseOk loads the unit detail scene
                    // in UnitDetail_Mix_UXView; any other status leaves this scene as it is.
                    if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
                    {
                        sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Mix_UXView);
                    }
                });
        }
    }

    /// <summary>
    /// Inspector references for the top page: the anchor where the unit detail view is spawned, its
    /// two prefabs, the material board, the start button and a label.
    /// </summary>
    [System.Serializable]
	public class DataPageMixTop {
		public Transform unitDetailAnchor;
		public GameObject unitDetailPrefab;
		public GameObject unitDetailMixPrefab;
		public MixMaterialBoard mixMaterialBoard;
		public CommonButtonSetting CbsMixStartButton;
		public UILabel ButtonLabel;
	}

	/// <summary>
	/// On in Mix_Top and in both confirmation modes, so it stays on while either confirmation page
	/// is open.
	/// </summary>
	[System.Serializable]
	public class PageMixTop : PageBase {

		public PageMixTop(ManagerPageBase mpb, Transform root)
			:base(mpb, root) { }

		/// <summary>
		/// Forwards to the owning manager's dataPageMixTop each time it is read.
		/// </summary>
		public DataPageMixTop _dataPageMixTop {
			get { return mxpm.dataPageMixTop; }
		}

		private UnitDetailInfo unitDetailObject;

		public override void Start() {
			base.Start();
			// The unit detail view is created once and reused on later Start calls.
			if (unitDetailObject == null) {
				unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(_dataPageMixTop.unitDetailPrefab, _dataPageMixTop.unitDetailAnchor);
			}
			/*
				キャラクター情報のViewを操作したいときは、unitDetailObject の SetterをByPassして直接メソッドを操作してください。
			 */
			UpdateParam();
		}

		public void UpdateParam() {
			// Clears earlier mix results, and clears all selections when
			// CheckMixBaseCharaSelectCharaListReset returns false, before the view reads
			// selectCharaData.
			mpb.ed.ResetMixResultData();
			if (!mpb.ed.CheckMixBaseCharaSelectCharaListReset()) {
				mpb.ed.ClearAllSelectCharaData();
			}
			unitDetailObject.Initialize(mpb.ed.selectCharaData, _dataPageMixTop.unitDetailMixPrefab, UnitDetailInfo.UnitDetailType.Mix);
			unitDetailObject.SetIconClickCallBack(true, ()=> {
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect);
			}, true);
			_dataPageMixTop.mixMaterialBoard.Initialize();
			// The start button is grayed out when no character is selected or coins are below the
			// cost. For example, 500 coins against a cost of 800 grays it, while 800 against 800
			// enables it.
			if (mpb.ed.selectCharaList.Count == 0 || mpb.ed.getPlayerCoin < mpb.ed.getMixCost) {
				_dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(true);
			} else {
				_dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(false);
			}
		}

		public override void Update() {
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			return (transitMode == TransitMode.Mix_Top || transitMode == TransitMode.Mix_RareConfirm || TransitMode.Mix_FavoriteConfirm == transitMode);
		}

	}

}
