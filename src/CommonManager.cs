/*
 * Common services shared by every scene: a singleton that builds the common page layer, the fade
 * and the stamp menu in Awake, then routes each request to a page of pageManager. Dialog requests
 * look up two language keys, either from a fixed table or built from the enum name, format the
 * body with any args, close the connecting indicator and open a frame, confirm or special page
 * with callbacks that each receive the dialog's close action. Three flags (connecting, transit
 * mask, stamp menu) record state that other calls read. Every call that goes through pageManager
 * needs Awake to have run first, since pageManager is set only by the instantiated prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LC = LanguageConfig.CommonManager;

/// <summary>
/// Common services over every scene: dialogs, fades, the connecting indicator and the common
/// header/footer layer (pageManager, a CommonPageManager).
/// </summary>
public class CommonManager : SingleObject<CommonManager>
{
	/// <summary>
	/// Types listed in confirmTexts use those keys; any other type builds its keys from its name,
	/// so Maintenance reads "dialog_Maintenance_title" and "dialog_Maintenance_body".
	/// </summary>
	public enum ConfirmDialogType
	{
		None,
		NetworkConflict, Maintenance, GameDataUpdate, TeamCostOver, StaminaLow, StaminaRecoveryComplete, StaminaRecoveryFull,
		PvPRecoveryFull, PvPStaminaRecoveryComplete, NotOpenMission, NotReleaseThisMission, StageNoList, NoOpenPvP, ClosedPvp, NoLogListPvP,
		ExceedLimit, ExceedPurchaseLimit, ExceedStoneLimit, ExpiredTokkou, EndTokkouTerm, NotExistTokkouChara, NotExistEmissionTokkou,
		InvalidTokkouCompleteBeginnerAchievement, FriendAlready, FriendAlreadyRequest, FriendRequestApply, FriendRequestCancel, Friend_Irreversible,
		FullMyFriendList, FullMyFriendRequestList, FullPartnerFriendList, FullPartnerFriendRequestList, MultiConnectError, MultiGuestRoomBreakUp,
		MultiNoMember, MultiNotMatchPassword, MultiNothingPassword, MultiWrongPassword, MultiRoomCreateError, MultiRoomFull, MultiRoomNotExist, NoSearchMultiRoomList, LocationMultiNoLeader,
		LeaguNotCompleteJoinFinal, LeaguNotOpenFinal, LeagueConnectOut, LeagueFriendBattleDisconnectedFromOpponent, LeagueFriendBattleOpponentLeftFromRoom,
		LeagueFriendBattleResultOpponentLeftFromRoom, LeagueNonperiodic, LeagueRefresh, LeagueWaitFinishPrelim, ShopCampaignUpdate, ShopCharaListApply,
		ShopCharaListLimit, ShopFriendListApply, ShopFriendListLimit, ShopPurchaseCancel, ShopPurchaseError, ShopPurchaseSuccess, CloseRookieProduct,
		ClosedJewelShopItem, NekobaaBuySuccess, NekobaaCloseItem, NothingSearchFriend, SearchMySelf,
	}

	/// <summary>
	/// Yes/no dialogs for OpenCommonDialog; a type without a commonTexts entry uses
	/// "dialog_&lt;type&gt;_title" and "dialog_&lt;type&gt;_body", e.g.
	/// "dialog_LeagueExpandSearch_title".
	/// </summary>
	public enum CommonDialogType
	{
		JewelPurchase, StaminaRecoveryConfirm, ShopStaminaRecoveryConfirm, PvPRecoveryConfirm, CharaExtendConfirm, FriendExtendConfirm,
		ApplicationReviewConfirm, BeginnerAchievementComplete, NetworkConnectError, TitleConfirmationMove, LeagueExpandSearch, LeagueExpandSearchS10CpuBattle,
		LvMaxCharaMixConfirmation, PlusMaxCharaMixConfirmation, HpMaxCharaMixConfirmation, PowerMaxCharaMixConfirmation, SpeedMaxCharaMixConfirmation,
		HpPowerMaxCharaMixConfirmation, HpSpeedMaxCharaMixConfirmation, PowerSpeedMaxCharaMixConfirmation, AbilityMaxCharaMixConfirmation,
		LuckMaxCharaMixConfirmation, LuckOverCharaMixConfirmation,
	}

	/// <summary>
	/// Only TeamConnectSkillDetail has a named title key in OpenNested1Window; the others use
	/// "dialog_&lt;type&gt;_title".
	/// </summary>
	public enum CommonNestedWindowType
	{
		MissionStatus,
		LeagueStatus,
		TeamConnectSkillDetail,
	}

	public enum TeamConnectSkillDetailType
	{
		Team,
		TeamFront,
		TeamAll,
	}

	/// <summary>
	/// Titles and bodies come from the name alone, e.g. "dialog_FrameBadgeConfirm_title".
	/// </summary>
	public enum ConfirmFrameWindowType
	{
		FrameBadgeConfirm,
		NoUnitDropAdress,
	}

	/// <summary>
	/// Chooses the character list or the friend list in OpenMultiSelectDialog.
	/// </summary>
	public enum MultiSelectDialogType
	{
		ShopCharaListExtend,
		ShopFriendListExtend,
	}

	/// <summary>
	/// Null until the common layer prefab made in Awake assigns it; every dialog, indicator and
	/// header call reads it without a null check.
	/// </summary>
	[HideInInspector]
	public CommonPageManager pageManager;
	/// <summary>
	/// Child made in Awake; all three fade methods go through it.
	/// </summary>
	[HideInInspector]
	public SystemFade systemFade;
	[HideInInspector]
	public BattleMultiStamp battleMultiStamp;
	public CampaignUIManager campaignUIManager;

	/// <summary>
	/// Set by ConnectOpen and cleared by ConnectClose; SetTransitMaskCollider reads it to keep the
	/// system collider on while connecting.
	/// </summary>
	public bool isConnectOpen;
	public bool isTransitMaskCollider;
	/// <summary>
	/// Mirrors the stamp page's open state, set before it opens and cleared before it closes.
	/// </summary>
	public bool isOpenMultiStampMenu;

	// Language keys of the confirm dialogs whose text the language table names; the others use
	// "dialog_<type>_title" / "dialog_<type>_body".
	private static readonly Dictionary<ConfirmDialogType, string[]> confirmTexts = new Dictionary<ConfirmDialogType, string[]>
	{
		{ ConfirmDialogType.NetworkConflict, new[] { "system_99", LC.FailedConnectServer } },
		{ ConfirmDialogType.GameDataUpdate, new[] { LC.Confirmation, LC.Update_DataNews } },
		{ ConfirmDialogType.TeamCostOver, new[] { LC.Caution, LC.TeamCostOver } },
		{ ConfirmDialogType.StaminaLow, new[] { LC.Caution, LC.Lack_Of_Stamina } },
		{ ConfirmDialogType.StaminaRecoveryComplete, new[] { LC.Stamina_Recovery, LC.Stamina_Recovery_Message } },
		{ ConfirmDialogType.StaminaRecoveryFull, new[] { LC.Stamina_Recovery, LC.Stamina_MaxMessage } },
		{ ConfirmDialogType.PvPRecoveryFull, new[] { LC.ArenaAction_ForceRecovery, LC.Arena_ActionForce_MaxMessage } },
		{ ConfirmDialogType.PvPStaminaRecoveryComplete, new[] { LC.ArenaAction_ForceRecovery, LC.ArenaAction_ForceRecovery_Message } },
		{ ConfirmDialogType.FullMyFriendList, new[] { LC.Confirmation, LC.MyFriendList_MaxMessage } },
		{ ConfirmDialogType.FullMyFriendRequestList, new[] { LC.Confirmation, LC.MyFriend_ApplicationMax } },
		{ ConfirmDialogType.FullPartnerFriendList, new[] { LC.Confirmation, LC.Opponent_FriendListMax } },
		{ ConfirmDialogType.FullPartnerFriendRequestList, new[] { LC.Confirmation, LC.Opponent_RequestcationMax } },
		{ ConfirmDialogType.MultiRoomCreateError, new[] { LC.Confirmation, LC.Room_CreationFailure } },
		{ ConfirmDialogType.MultiNoMember, new[] { LC.Confirmation, LC.MultiMemberLost } },
		{ ConfirmDialogType.MultiRoomNotExist, new[] { LC.Confirmation, LC.MultiRoomNotExist } },
		{ ConfirmDialogType.MultiRoomFull, new[] { LC.Confirmation, LC.MultiRoomFull } },
		{ ConfirmDialogType.MultiNotMatchPassword, new[] { LC.Confirmation, LC.MultiNotMatchPassword } },
		{ ConfirmDialogType.MultiNothingPassword, new[] { LC.Confirmation, LC.MultiNothingPassword } },
		{ ConfirmDialogType.MultiWrongPassword, new[] { LC.Confirmation, LC.MultiWrongPassword } },
		{ ConfirmDialogType.MultiConnectError, new[] { LC.Confirmation, LC.MultiDisconnectError } },
		{ ConfirmDialogType.MultiGuestRoomBreakUp, new[] { LC.Confirmation, LC.Location_GuestRoomBreakUp } },
		{ ConfirmDialogType.LocationMultiNoLeader, new[] { LC.Confirmation, LC.Location_No_Leader } },
		{ ConfirmDialogType.NoSearchMultiRoomList, new[] { LC.Confirmation, LC.No_Currently_RecruitingMission } },
		{ ConfirmDialogType.ShopPurchaseError, new[] { LC.ShopPurchaseErrorTitle, LC.ShopPurchaseErrorMessage } },
		{ ConfirmDialogType.ShopPurchaseCancel, new[] { LC.ShopPurchaseCancelTitle, LC.ShopPurchaseCancelMessage } },
		{ ConfirmDialogType.ShopPurchaseSuccess, new[] { LC.ShopPurchaseSuccessTitle, LC.ShopPurchaseSuccessMessage } },
		{ ConfirmDialogType.EndTokkouTerm, new[] { LC.Confirmation, LC.EndTokkouTerm } },
		{ ConfirmDialogType.NotExistEmissionTokkou, new[] { LC.Confirmation, LC.NotExistEmittionTokkou } },
		{ ConfirmDialogType.CloseRookieProduct, new[] { LC.CloseRookieProductTitle, LC.CloseRookieProductText } },
		{ ConfirmDialogType.NekobaaBuySuccess, new[] { LC.Confirmation, LC.NekobaaBuySuccess } },
		{ ConfirmDialogType.NekobaaCloseItem, new[] { LC.Confirmation, LC.NekobaaCloseItem } },
		{ ConfirmDialogType.NothingSearchFriend, new[] { LC.Confirmation, LanguageConfig.Friend.Nothing_Search_Friend } },
		{ ConfirmDialogType.SearchMySelf, new[] { LC.Confirmation, LanguageConfig.Friend.Search_MySelf } },
	};

	// Yes/no dialogs whose text the language table names.
	private static readonly Dictionary<CommonDialogType, string[]> commonTexts = new Dictionary<CommonDialogType, string[]>
	{
		{ CommonDialogType.StaminaRecoveryConfirm, new[] { LC.Stamina_Recovery, LC.Or_Stamina_Recovery } },
		{ CommonDialogType.ShopStaminaRecoveryConfirm, new[] { LC.Stamina_Recovery, LC.Shop_Stamina_Recovery } },
		{ CommonDialogType.PvPRecoveryConfirm, new[] { LC.ArenaAction_ForceRecovery, LC.Or_Arena_ActionForce_Recovery } },
		{ CommonDialogType.JewelPurchase, new[] { LC.Stone_Shortage, LC.Or_Stone_Purchase } },
		{ CommonDialogType.CharaExtendConfirm, new[] { LC.Extension_CharacterList, LC.CharaExtendConfirm } },
		{ CommonDialogType.FriendExtendConfirm, new[] { LC.Extension_Friend, LC.FriendExtendConfirm } },
		{ CommonDialogType.TitleConfirmationMove, new[] { LC.TitleMoveTitle, LC.TitleMoveMessage } },
		{ CommonDialogType.LuckOverCharaMixConfirmation, new[] { LC.Confirmation, LC.LuckOverCharaMixConfirmation } },
	};

	/// <summary>
	/// Shared data singleton; every language text and player value here is read through it.
	/// </summary>
	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	private void Awake()
	{
		// The common layer is a prefab (its pages, dialogs, header and footer); it sets pageManager.
		CommonPageManager prefab = Resources.Load<CommonPageManager>("Prefabs/Common/CommonPageManager");
		// Instantiated as a child of this manager, so the common layer lives with it.
		Instantiate(prefab, transform);
		systemFade = CreateChild<SystemFade>("SystemFade");
		battleMultiStamp = CreateChild<BattleMultiStamp>("BattleMultiStamp");
		// The stamp object starts inactive.
		battleMultiStamp.gameObject.SetActive(false);
		campaignUIManager = new CampaignUIManager();
	}

	/// <summary>
	/// A fresh GameObject under the manager; SetParent with worldPositionStays false keeps its
	/// local position, rotation and scale at their defaults.
	/// </summary>
	private T CreateChild<T>(string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(transform, false);
		return child.AddComponent<T>();
	}

	/// <summary>
	/// Returns the instance inherited from SingleObject.
	/// </summary>
	public static CommonManager GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Every key in this class, table or built, is resolved here.
	/// </summary>
	private string Text(string key)
	{
		return ed.GetLanguageData(key);
	}

	// ---- fades ----

	// Covers the screen (scene change start), then calls back.
	public void SceneFadeIn(Action callback)
	{
		systemFade.FadeIn(callback);
	}

	// Uncovers the screen after a scene has set itself up, then calls back.
	public void SceneFadeOut(Action callback)
	{
		systemFade.FadeOut(callback);
	}

	// The wipe used before the story player: a fade to cover.
	public void TransitionWipeIn(Action callback)
	{
		// Does the same as SceneFadeIn.
		systemFade.FadeIn(callback);
	}

	// ---- masks and connecting ----

	public void SetTransitMaskCollider(bool enable)
	{
		isTransitMaskCollider = enable;
		// The collider stays on while either flag holds: SetTransitMaskCollider(false) during a
		// connection still leaves it enabled.
		pageManager.dataPageCommon.SystemColliderEnable(enable || isConnectOpen);
	}

	// Shows the connecting indicator: a state, which one close ends, or a dialog opened over it.
	public void ConnectOpen(Action callback = null)
	{
		// The flag is set before the page opens; callback runs right after Open returns.
		isConnectOpen = true;
		pageManager.pageConnecting.Open();
		if (callback != null)
		{
			callback();
		}
	}

	public void ConnectClose()
	{
		// Clearing the flag does not update the system collider; that happens on the next
		// SetTransitMaskCollider call.
		isConnectOpen = false;
		pageManager.pageConnecting.Close();
	}

	// ---- dialogs ----

	public bool isOpenCommonDialogOpen
	{
		// Only the frame and confirm pages count; friend, multi-select and other dialog pages do
		// not.
		get { return pageManager.pageFrameWindow.isOn || pageManager.pageConfirmDialogWindow.isOn; }
	}

	public bool isOpenNetworkErrorDialogOpen
	{
		get { return pageManager.pageNetworkError.isOn; }
	}

	/// <summary>
	/// Same value as isOpenNetworkErrorDialogOpen.
	/// </summary>
	public bool isOpenNetworkErrorDialog
	{
		get { return isOpenNetworkErrorDialogOpen; }
	}

	public void CloseDialog()
	{
		// Closing is done by opening pageManager.pageIn.
		pageManager.pageIn.Open();
	}

	/// <summary>
	/// A one-button notice; args fill the body's format places. The callback gets the action that
	/// closes the dialog.
	/// </summary>
	public void OpenConfirmDialog(ConfirmDialogType type, Action<Action> callback, params object[] args)
	{
		string[] keys;
		string title;
		string body;
		// Table entries give title and body keys, e.g. TeamCostOver takes LC.Caution and
		// LC.TeamCostOver.
		if (confirmTexts.TryGetValue(type, out keys))
		{
			title = Text(keys[0]);
			body = Text(keys[1]);
		}
		else
		{
			title = Text("dialog_" + type + "_title");
			body = Text("dialog_" + type + "_body");
		}
		// The body goes through string.Format only when args are given: with a body of "{0} left"
		// and args 3 it reads "3 left", and without args braces stay as written; a body with fewer
		// places than it names throws FormatException.
		if (args != null && args.Length > 0)
		{
			body = string.Format(body, args);
		}
		// Any connecting indicator ends when a dialog opens, which also clears isConnectOpen.
		ConnectClose();
		// A null callback becomes one that only closes the dialog, so the button always has an
		// action.
		pageManager.pageConfirmDialogWindow.Open(title, body, Text("ui_other_0053"), callback ?? ((close) => close()));
	}

	/// <summary>
	/// A yes/no dialog; each callback gets the action that closes the dialog.
	/// </summary>
	public void OpenCommonDialog(CommonDialogType type, Action<Action> yesCallback, Action<Action> noCallback, params object[] args)
	{
		string[] keys;
		// Falls back to keys built from the type name.
		if (!commonTexts.TryGetValue(type, out keys))
		{
			keys = new[] { "dialog_" + type + "_title", "dialog_" + type + "_body" };
		}
		string body = Text(keys[1]);
		if (args != null && args.Length > 0)
		{
			body = string.Format(body, args);
		}
		// Yes is labelled with the LC.Give_Up text and no with LC.Cancel, whatever the type.
		OpenFrame(Text(keys[0]), body, Text(LC.Give_Up), Text(LC.Cancel), yesCallback, noCallback);
	}

	/// <summary>
	/// Same as OpenCommonDialog.
	/// </summary>
	public void OpenCustumDialog(CommonDialogType type, Action<Action> yesCallback, Action<Action> noCallback, params object[] args)
	{
		OpenCommonDialog(type, yesCallback, noCallback, args);
	}

	/// <summary>
	/// Same as OpenCommonDialog, with args passed as an array.
	/// </summary>
	public void OpenCommonExDialog(CommonDialogType type, Action<Action> yesCallback, Action<Action> noCallback, object[] args)
	{
		OpenCommonDialog(type, yesCallback, noCallback, args);
	}

	public void OpenConfirmFrameWindow(ConfirmFrameWindowType type, Action<Action> callback)
	{
		// One-button frame: a null no text and callback leave only the OK button.
		OpenFrame(Text("dialog_" + type + "_title"), Text("dialog_" + type + "_body"), Text("ui_other_0053"), null, callback, null);
	}

	public void AgreementConfirmOpen(string body, Action closeCallback)
	{
		// The close action given to the callback is not called; the dialog stays until
		// closeCallback or AgreementClose closes it.
		OpenFrame(Text(LC.Confirmation), body, Text("ui_other_0053"), null, (close) => closeCallback(), null);
	}

	public void AgreementOpen(string text, Action closeCallback)
	{
		// Same frame as AgreementConfirmOpen.
		OpenFrame(Text(LC.Confirmation), text, Text("ui_other_0053"), null, (close) => closeCallback(), null);
	}

	public void AgreementClose()
	{
		CloseDialog();
	}

	// A list of rewards or items; each entry is shown on its own line.
	public void OpenPaymentDialog(ExternalData.PaymentItemType type, string title, IEnumerable items, Action closeCallback)
	{
		// Each entry adds one line, so the body ends with a line break.
		System.Text.StringBuilder body = new System.Text.StringBuilder();
		if (items != null)
		{
			foreach (object item in items)
			{
				// A present reads as the present box shows it: its name and count.
				Net.BoxData box = item as Net.BoxData;
				// Entries that are not presents show their ToString text.
				body.AppendLine(box == null ? item.ToString() : ed.GetPresentText(box));
			}
		}
		// The dialog closes first, then closeCallback runs if one was given.
		OpenFrame(title, body.ToString(), Text("ui_other_0053"), null, (close) =>
		{
			close();
			if (closeCallback != null)
			{
				closeCallback();
			}
		}, null);
	}

	public void OpenNested1Window(CommonNestedWindowType type, Action<Action> callback, params object[] args)
	{
		// The body is left empty.
		OpenFrame(Text(type == CommonNestedWindowType.TeamConnectSkillDetail ? LC.NestedWindowTitleTeamConnectSkillDetail : "dialog_" + type + "_title"), string.Empty, Text("ui_other_0053"), null, callback, null);
	}

	public void OpenCommonFriendDialog(Net.FriendData friend, string title, string body, string yesLabel, string noLabel, Action<Action> yesCallback, Action<Action> noCallback, bool isCloseNowPage)
	{
		pageManager.pageFriendDialogWindow.Open(friend, title, body, yesLabel, noLabel, yesCallback, noCallback, isCloseNowPage);
	}

	/// <summary>
	/// Choosing how many steps to extend the unit or friend list by: each step adds 5 places for
	/// one jewel, up to the list's limit. The bodies are formatted with the count, the limit, the
	/// current size and the size after the extension.
	/// </summary>
	public void OpenMultiSelectDialog(MultiSelectDialogType type, Action<int> yesCallback, Action noCallback)
	{
		// Every choice below depends on this flag: limit, current size and texts.
		bool isChara = type == MultiSelectDialogType.ShopCharaListExtend;
		int limit = isChara ? (int)ed.getCharaListLimit : (int)ed.nm.startUpData.friend_list_max_cap;
		int current = isChara ? (int)ed.getCharaListMax : (int)ed.getFriendListMax;
		// Integer division counts whole steps of 5: limit 300, current 277 and 10 jewels give (300
		// - 277) / 5 = 4 steps, Min(10, 4) = 4; with the list full it gives 0, which Max raises to
		// 1.
		int max = Mathf.Max(1, Mathf.Min((int)ed.getPlayerJewel, (limit - current) / 5));
		Func<int, string, string> format = (count, text) => string.Format(text, count, limit, current, current + count * 5);
		pageManager.pageMultiSelectWindow.Open(Text(isChara ? LC.Extension_CharacterList : LC.Extension_Friend),
			Text(isChara ? LC.Extension_CharacterListBody1st : LC.Extension_FriendListBody1st),
			Text(isChara ? LC.Extension_CharacterListBody2st : LC.Extension_FriendListBody2st),
			Text(LC.Give_Up), Text(LC.Cancel), yesCallback, noCallback, format, format, max);
	}

	public void OpenCharaListFullDialog(Action delCallback, Action extCallback, Action mixCallback, Action okCallback)
	{
		pageManager.pageCharaListFullDialogWindow.Open(delCallback, extCallback, mixCallback, okCallback);
	}

	public void OpenLeagueResetWindow(uint seasonId, uint titleCount, Action closeCallback)
	{
		pageManager.pageLeagueResetDialogWindow.Open(seasonId, titleCount, closeCallback);
	}

	public void OpenChangeFrameInfoWindow(Net.FrameInfoData frameInfo, Action closeCallback)
	{
		OpenFrame(Text(LC.Confirmation), Text("dialog_ChangeFrameInfo_body"), Text("ui_other_0053"), null, (close) =>
		{
			close();
			closeCallback();
		}, null);
	}

	public void OpenHelpPageDialog()
	{
		// The help page gets a callback that closes the same page.
		pageManager.pageOtherMenuHelpDescription.Open(() => pageManager.pageOtherMenuHelpDescription.Close());
	}

	public void OpenMenuSettingDialog(bool isLanguage, bool isCloseNowPage, Action callback)
	{
		pageManager.pageOtherMenuSetting.Open(isLanguage, isCloseNowPage, callback);
	}

	public void OpenTokkouGashaCharaListWithStage(SelectGashaData.GashaType gashaType, uint gashaId, bool isInitialize)
	{
		pageManager.pageGashaTokkouCharaList.Open(TransitMode.Common_TokkouGashaCharaListWithStage, gashaType, gashaId, isInitialize);
	}

	public void OpenTokkouCharaListWithStage()
	{
		// The list shows the gacha's bonus characters; from the unit menu, all of them with their stages.
		ed.gashaTokkouCharas = ed.tokkouStageInChara;
		pageManager.pageGashaTokkouCharaList.Open(TransitMode.Common_TokkouGashaCharaListWithStage, SelectGashaData.GashaType.None, 0u, true);
	}

	public void OpenTokkouCharaStage(ExternalData.TokkouCharaWithStage tokkouChara)
	{
		pageManager.pageTokkouCharaStage.Open(tokkouChara);
	}

	public void OpenNewsTokkouCharaStage(ExternalData.TokkouCharaWithStage tokkouChara)
	{
		pageManager.pageTokkouCharaStage.Open(tokkouChara, true);
	}

	public void OpenTokkouCharaDetail(ExternalData.TokkouInfoWithDate tokkouInfo, int listNo)
	{
		pageManager.pageTokkouCharaDetail.Open(tokkouInfo, listNo);
	}

	// A map gimmick's explanation (by gimmick id).
	public void MapGimmickOpen(uint gimmickId)
	{
		// The body key takes the id as written, so gimmick 12 reads "map_gimmick_12".
		OpenFrame(Text(LC.Confirmation), Text("map_gimmick_" + gimmickId), Text("ui_other_0053"), null, (close) => close(), null);
	}

	// Back on the mix screen: once the base unit has reached its maximum level, tells what it can
	// do next (nothing is shown before that).
	public void CharaNextStepWindow(MixPageManager mixPageManager)
	{
		Net.CharaData chara = mixPageManager.ed.selectCharaData;
		// No selected unit, or one below its maximum level, shows nothing.
		if (chara == null || !mixPageManager.ed.IsLevelMax(chara.chara_no))
		{
			return;
		}
		OpenFrame(Text(LC.Confirmation), Text("dialog_CharaNextStep_body"), Text("ui_other_0053"), null, (close) => close(), null);
	}

	public void HeaderStaminaInfoUpdate(uint useStamina, Action callback)
	{
		// The used stamina is cast from uint to int before the header counts it.
		pageManager.dataPageCommon.header.staminaInfo.UpdateStamina((int)useStamina, callback);
	}

	/// <summary>
	/// Shared path of the frame dialogs: it ends the connecting indicator, then opens the frame
	/// with null callbacks replaced by ones that only close it.
	/// </summary>
	private void OpenFrame(string title, string body, string yes, string no, Action<Action> yesCallback, Action<Action> noCallback)
	{
		ConnectClose();
		pageManager.pageFrameWindow.Open(title, body, yes, no,
			yesCallback ?? ((close) => close()),
			noCallback ?? ((close) => close()));
	}

	// ---- multi stamp and league matching ----

	public void OpenMultiStampMenu()
	{
		// The flag is set before the page opens.
		isOpenMultiStampMenu = true;
		pageManager.pageMultiStamp.Open();
	}

	public void CloseMultiStampMenu()
	{
		isOpenMultiStampMenu = false;
		pageManager.pageMultiStamp.Close();
	}

	public void OpenLeagueMatching(Action cancelCallback = null)
	{
		// cancelCallback, null by default, is handed to the matching page as it is.
		pageManager.pageLeagueMatching.Open(cancelCallback);
	}

	public void CloseLeagueMatching()
	{
		pageManager.pageLeagueMatching.Close();
	}

	public void StartLeagueMatchingEffect(Action finished)
	{
		pageManager.pageLeagueMatching.StartEffect(finished);
	}

	public bool IsMatchingMyTeamFinished()
	{
		// Reads the matching page's own flag; this class keeps no copy.
		return pageManager.pageLeagueMatching.isMyTeamFinished;
	}

	public bool IsMatchingTeamInitializing()
	{
		return pageManager.pageLeagueMatching.isInitializing;
	}

	public void PlayConnectSkillAnimPvPTeam()
	{
	}

	public void PlayConnectSkillAnimSRoadTeam()
	{
	}
}
