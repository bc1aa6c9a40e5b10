using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase
{
	// --------------------------------------------------------------------------------
	// ヘッダー・フッター (always on while a common mode is, or while the scene uses the header).
	// The connecting indicator: on while a request runs, over whatever else is open.
	// --------------------------------------------------------------------------------

	public class PageConnecting : PageBase
	{
		private bool isConnecting;

		public PageConnecting(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(cm.isTransitMaskCollider);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return isConnecting || transitMode == TransitMode.Common_Connecting;
		}

		// Shows the indicator without closing the page that is open.
		public void Open()
		{
			isConnecting = true;
			ChangeTransitMode(mpb.transitMode);
		}

		public void Close()
		{
			isConnecting = false;
			// After a retry the layer itself is in the connecting mode; the retry is over.
			if (mpb.transitMode == TransitMode.Common_Connecting)
			{
				mpb.TransitPage(TransitMode.Common_In);
				return;
			}
			ChangeTransitMode(mpb.transitMode);
		}
	}

	// A page over the screen: the system collider blocks what is under it while it is on.
	public abstract class PageSystemCollider : PageBase
	{
		public PageSystemCollider(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}
	}

	// --------------------------------------------------------------------------------
	// 汎用ダイアログ: the yes/no dialog (FrameWindow) and the one-button notice (ConfirmDialog).
	// --------------------------------------------------------------------------------

	[Serializable]
	public class DataPageFrameWindow : CommonDialogSetting
	{
	}

	public partial class PageFrameWindow : PageBase
	{
		public PageFrameWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageFrameWindow pageFrameWindow
		{
			get { return cpm.dataPageFrameWindow; }
		}

		public override void Start()
		{
			base.Start();
			if (pageFrameWindow.window == null)
			{
				pageFrameWindow.CreateWindow(cpm.rootPageFrameWindow, cpm.OnClickFrameWindowYes, cpm.OnClickFrameWindowNo);
			}
			pageFrameWindow.UpdateUI();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			// A dialog opened over an open one only changes the texts.
			if (isOn && pageFrameWindow.isStateChanged)
			{
				pageFrameWindow.UpdateUI();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_FrameWindow;
		}
	}

	public class PageConfirmDialogWindow : PageSystemCollider
	{
		public PageConfirmDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageFrameWindow dataWindow
		{
			get { return cpm.dataPageConfirmDialogWindow; }
		}

		public override void Start()
		{
			base.Start();
			if (dataWindow.window == null)
			{
				dataWindow.CreateWindow(cpm.rootPageConfirmDialogWindow, cpm.OnClickConfirmDialogWindow);
			}
			dataWindow.UpdateUI();
		}

		public override void Update()
		{
			base.Update();
			if (isOn && dataWindow.isStateChanged)
			{
				dataWindow.UpdateUI();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_ConfirmDialogWindow;
		}

		// The callback gets the action that closes the notice; the back key answers it too.
		public void Open(string title, string body, string okButton, Action<Action> okCallback)
		{
			Action<Action> callback = (dialog) =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				okCallback(dialog);
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(callback);
			dataWindow.SetState(title, body, okButton, callback);
			mpb.TransitPage(TransitMode.Common_ConfirmDialogWindow);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	// --------------------------------------------------------------------------------
	// 忍一覧確認: a dialog listing units (sale, rare or favourite materials of a mix).
	// --------------------------------------------------------------------------------

	[Serializable]
	public class DataPageCharaListConfirm : CommonDialogSetting
	{
		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;
		public UIGrid grid;

		// Units by their number (chara_no) in the player's box.
		public void Initialize(List<ulong> charaNos, UISprite bg)
		{
			ClearGrid(bg);
			foreach (ulong no in charaNos)
			{
				Net.CharaData chara;
				UnitIconBase icon = CreateIcon();
				if (ed.userCharas.TryGetValue(no.ToString(), out chara))
				{
					icon.EditUnitData(true, true, false, chara);
				}
				else
				{
					icon.SetEject(false);
				}
			}
			grid.Reposition();
		}

		// Materials by their unit id, each stack at its level with the count picked.
		public void Initialize(List<Net.CharaMaterialData> materials, UISprite bg)
		{
			ClearGrid(bg);
			foreach (Net.CharaMaterialData material in materials)
			{
				CreateIcon().EditUnitData(true, true, false, new Net.CharaData(material.chara_id), _charaNum: material.num);
			}
			grid.Reposition();
		}

		private UnitIconBase CreateIcon()
		{
			UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, grid.transform);
			icon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, icon.transform);
			AddTweenAlpha(icon.gameObject);
			return icon;
		}

		// The grid is emptied and centred on the dialog's background.
		private void ClearGrid(UISprite bg)
		{
			foreach (Transform child in grid.GetChildList())
			{
				child.parent = null;
				UnityEngine.Object.Destroy(child.gameObject);
			}
			if (bg != null)
			{
				grid.transform.localPosition = grid.transform.localPosition.SetY(bg.transform.localPosition.y);
			}
		}
	}

	public class PageCharaListConfirm : PageSystemCollider
	{
		public PageCharaListConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageCharaListConfirm dataConfirm
		{
			get { return cpm.dataPageCharaListConfirm; }
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_CharaListConfirm;
		}

		// The answers close nothing themselves: the caller closes with Close when it is done.
		public void Open(List<Net.CharaMaterialData> charas, string title, string body, Action yesCallback, Action noCallback)
		{
			SingleObject<SceneManager>.instance.SetBackKeyCallback(() =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				noCallback();
			});
			if (dataConfirm.window == null)
			{
				dataConfirm.CreateWindow(cpm.rootPageCharaListConfirm, cpm.OnClickCharaListConfirmOk, cpm.OnClickCharaListConfirmNo);
			}
			dataConfirm.SetState(title, body, null, null, (dialog) => yesCallback(), (dialog) => noCallback(), false);
			dataConfirm.Initialize(charas, dataConfirm.windowBg);
			dataConfirm.UpdateUI();
			mpb.TransitPage(TransitMode.Common_CharaListConfirm);
		}

		public void Answer(bool yes)
		{
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			dataConfirm.Answer(yes, Close);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	// --------------------------------------------------------------------------------
	// 特攻キャラ: the stages where a unit gets its bonus, and one bonus's details.
	// --------------------------------------------------------------------------------

	// Closes (also by the back key) to the page it was opened from when that is one of backModes,
	// else as the bonus list closes.
	public abstract class PageTokkouBase : PageSystemCollider
	{
		protected TransitMode returnMode;
		private readonly TransitMode[] backModes;

		protected PageTokkouBase(ManagerPageBase mpb, Transform root, params TransitMode[] backModes) : base(mpb, root)
		{
			this.backModes = backModes;
		}

		public override void Start()
		{
			base.Start();
			mpb.sm.SetBackKeyCallback(Close);
		}

		public void Close()
		{
			if (Array.IndexOf(backModes, returnMode) >= 0)
			{
				mpb.TransitPage(returnMode);
				return;
			}
			cpm.pageGashaTokkouCharaList.Close();
		}
	}

	[Serializable]
	public class DataPageTokkouCharaStage
	{
		public InfScrlTCharaStage stageList;
	}

	// Back to the bonus list it was opened from, else as the list closes.
	public class PageTokkouCharaStage : PageTokkouBase
	{
		public PageTokkouCharaStage(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_TokkouGashaCharaListWithStage) { }

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_TokkouCharaStage || transitMode == TransitMode.Common_NewsTokkouCharaStage;
		}

		// From the news the page closes back to the web view (see PageGashaTokkouCharaList.Close).
		public void Open(ExternalData.TokkouCharaWithStage tokkouChara, bool isNews = false)
		{
			returnMode = mpb.transitMode;
			cpm.dataPageTokkouCharaStage.stageList.Initialize(tokkouChara.stages);
			mpb.TransitPage(isNews ? TransitMode.Common_NewsTokkouCharaStage : TransitMode.Common_TokkouCharaStage);
		}
	}

	[Serializable]
	public class DataPageTokkouCharaDetail
	{
		public InfScrlTChara detailList;
	}

	// Back to the bonus list or the stage page it was opened from, else as the list closes.
	public class PageTokkouCharaDetail : PageTokkouBase
	{
		public PageTokkouCharaDetail(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_TokkouGashaCharaListWithStage, TransitMode.Common_TokkouCharaStage) { }

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_TokkouCharaDetail || transitMode == TransitMode.Common_NewsTokkouCharaDetail;
		}

		// listNo: the entry's place in the list it was picked from.
		public void Open(ExternalData.TokkouInfoWithDate tokkouInfo, int listNo)
		{
			returnMode = mpb.transitMode;
			cpm.dataPageTokkouCharaDetail.detailList.Initialize(new List<ExternalData.TokkouInfoWithDate> { tokkouInfo }, listNo);
			mpb.TransitPage(returnMode == TransitMode.Common_NewsTokkouCharaStage ? TransitMode.Common_NewsTokkouCharaDetail : TransitMode.Common_TokkouCharaDetail);
		}
	}

	// --------------------------------------------------------------------------------
	// リーグマッチング: the own team's intro while a league match is searched, then the VS intro of
	// both players when it is found.
	// --------------------------------------------------------------------------------

	[Serializable]
	public class DataPageLeagueMatching
	{
		public LeagueMatchingPlayer matchingPlayer;
		public LeagueMatchingVS matchingVS;
		public GameObject cancelButton;
	}

	public class PageLeagueMatching : PageBase
	{
		private Action cancelCallback;

		public PageLeagueMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageLeagueMatching dataMatching
		{
			get { return cpm.dataPageLeagueMatching; }
		}

		// The own team's intro is waiting for its card (the search can't be cancelled yet).
		public bool isInitializing
		{
			get { return dataMatching.matchingPlayer.IsInitializing(); }
		}

		public bool isMyTeamFinished
		{
			get { return dataMatching.matchingPlayer.IsFinished(); }
		}

		// The matching shows over the league screen only: the battle it starts loads without it (the
		// league top closes the mode when the player comes back).
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_LeagueMatching && mpb.sm.GetNowSceneCache() is LeaguePageManager;
		}

		// The cancel button shows only when the caller can cancel.
		public void Open(Action _cancelCallback)
		{
			cancelCallback = _cancelCallback;
			dataMatching.matchingVS.gameObject.SetActive(false);
			dataMatching.cancelButton.SetActive(cancelCallback != null);
			mpb.TransitPage(TransitMode.Common_LeagueMatching);
			dataMatching.matchingPlayer.Initialize(ed.myLeagueTeam);
		}

		// Once the own team's intro is over: both players, the VS, then finished (the battle start).
		public void StartEffect(Action finished)
		{
			dataMatching.cancelButton.SetActive(false);
			cpm.StartCoroutine(VsEffect(finished));
		}

		private IEnumerator VsEffect(Action finished)
		{
			while (!isMyTeamFinished)
			{
				yield return null;
			}
			LeagueMatchingVS vs = dataMatching.matchingVS;
			vs.gameObject.SetActive(true);
			vs.Initialize(ed.myLeagueTeam);
			vs.SetOtherPlayer(ed.otherLeagueTeam);
			while (!vs.IsReady())
			{
				yield return null;
			}
			vs.PlayVs();
			while (!vs.IsFinished())
			{
				yield return null;
			}
			if (finished != null)
			{
				finished();
			}
		}

		public void Cancel()
		{
			if (isInitializing || cancelCallback == null)
			{
				return;
			}
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
			cancelCallback();
		}

		public void Close()
		{
			cancelCallback = null;
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
}
