using UnityEngine;

/// <summary>
/// The friend screens (scenes SceneFriendMenu and SceneFriend): the friend menu, the friend,
/// request, accept and support lists, and the actions of the friend detail window.
/// </summary>
public class FriendPageManager : ScenePageManagerBase
{
	// The friend top lists: the support list (a solo mission's helper choice) shows the players of
	// nm.supportListData; a tap on one (FriendListItem.OnClickSelectFriend) picks the helper.
	public class PageFriendTop : PageBase
	{
		private TransitMode builtMode;

		public PageFriendTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			Build();
		}

		// The page stays on between the lists: a new list mode builds the rows again.
		public override void Update()
		{
			base.Update();
			if (isOn && mpb.transitMode != builtMode)
			{
				Build();
			}
		}

		private void Build()
		{
			builtMode = mpb.transitMode;
			NGUITools.DestroyChildren(fpm.friendListGrid.transform);
			if (builtMode != TransitMode.Friend_Top_Support || mpb.nm.supportListData == null)
			{
				return;
			}
			foreach (Net.FriendData friend in mpb.nm.supportListData)
			{
				ResourceManager.CreateObject<FriendListItem>(fpm.friendListItemPrefab, fpm.friendListGrid.transform).SetDialogFriendState(friend);
			}
			fpm.friendListGrid.Reposition();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode > TransitMode.Friend_Menu_Top && transitMode <= TransitMode.Friend_HelperSetting_Location;
		}
	}

	public Transform rootPageFriendMenuTop;
	public InfiniteScrollList menuList;
	public Transform rootPageFriendTop;
	public UIGrid friendListGrid;
	public GameObject friendListItemPrefab;

	protected override SceneList sceneName
	{
		get { return ed.transitParam != null && ed.transitParam.scene == SceneList.SceneFriendMenu.ToStringFromEnum() ? SceneList.SceneFriendMenu : SceneList.SceneFriend; }
	}

	protected override TransitMode startMode
	{
		get { return scene == SceneList.SceneFriendMenu ? TransitMode.Friend_Menu_Top : TransitMode.Friend_Top; }
	}

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageFriendMenuTop, mode => mode == TransitMode.Friend_Menu_Top));
		SetMenuList(menuList, new[] { UIManager.FriendMenuType.FriendList, UIManager.FriendMenuType.SerchFriend, UIManager.FriendMenuType.AcceptList, UIManager.FriendMenuType.RequestList,
			UIManager.FriendMenuType.MailBox, UIManager.FriendMenuType.HelperSetting }, menu => "friend_menu_" + (int)menu, menu => um.OnClickSelectFriendMenu((int)menu));
		pages.AddPage(new PageFriendTop(this, rootPageFriendTop));
	}

	// Reloads the friend lists from the server, then shows the given list.
	public void OpenReloadFriendList(TransitMode mode)
	{
		nm.FriendList((res) =>
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				TransitPage(mode);
			}
		});
	}

	// A helper picked from the support list: on to the solo mission's team screen.
	public void OnClickSelectSupport(Net.FriendData friend)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		ed.userInfo.friendData = friend;
		sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting, false);
	}

	// ---- the friend detail window (the friend is ed.selectPlayerId) ----

	public void OnClickFriendRequest(Net.FriendData friendData)
	{
		SendAndReload(ExternalData.FriendListType.Request, TransitMode.Friend_Top_Request, CommonManager.ConfirmDialogType.FriendRequestApply,
			callback => nm.Request(friendData.player_id, callback));
	}

	public void OnClickFriendRequestCancel()
	{
		SendAndReload(ExternalData.FriendListType.Request, TransitMode.Friend_Top_Request, CommonManager.ConfirmDialogType.FriendRequestCancel,
			callback => nm.Cancel(NetOption.CancelTypeBit.Request, new ulong[] { ed.selectPlayerId }, callback));
	}

	public void OnClickFriendDelete()
	{
		SendAndReload(ExternalData.FriendListType.List, TransitMode.Friend_Top, CommonManager.ConfirmDialogType.None,
			callback => nm.Cancel(NetOption.CancelTypeBit.Friend, new ulong[] { ed.selectPlayerId }, callback));
	}

	// Accepting a request is requesting back.
	public void OnClickFriendAcceptOk()
	{
		SendAndReload(ExternalData.FriendListType.Accept, TransitMode.Friend_Top_Accept, CommonManager.ConfirmDialogType.None,
			callback => nm.Request(ed.selectPlayerId, callback));
	}

	public void OnClickFriendAcceptCancel()
	{
		SendAndReload(ExternalData.FriendListType.Accept, TransitMode.Friend_Top_Accept, CommonManager.ConfirmDialogType.None,
			callback => nm.Cancel(NetOption.CancelTypeBit.Accept, new ulong[] { ed.selectPlayerId }, callback));
	}

	// Marks or unmarks the friend as a favourite (a favourite cannot be removed).
	public void OnClickFriendFavorite()
	{
		Net.FriendData friend = ed.GetFriendData(ed.selectPlayerId);
		if (friend != null)
		{
			friend.favorite_flag = (byte)(friend.favorite_flag == 0 ? 1 : 0);
		}
	}

	private static readonly System.Collections.Generic.Dictionary<StatusCode, CommonManager.ConfirmDialogType> friendRefusals = new System.Collections.Generic.Dictionary<StatusCode, CommonManager.ConfirmDialogType>
	{
		{ StatusCode.AlreadyFriendRequest, CommonManager.ConfirmDialogType.FriendAlreadyRequest },
		{ StatusCode.AlreadyFriend, CommonManager.ConfirmDialogType.FriendAlready },
		{ StatusCode.FullMyFriendList, CommonManager.ConfirmDialogType.FullMyFriendList },
		{ StatusCode.FullMyFriendRequestList, CommonManager.ConfirmDialogType.FullMyFriendRequestList },
		{ StatusCode.FullPartnerFriendList, CommonManager.ConfirmDialogType.FullPartnerFriendList },
		{ StatusCode.FullPartnerFriendAcceptList, CommonManager.ConfirmDialogType.FullPartnerFriendRequestList },
	};

	// Sends the request; on success shows the notice (if any), then reloads and shows the list.
	private void SendAndReload(ExternalData.FriendListType listType, TransitMode mode, CommonManager.ConfirmDialogType notice, System.Action<System.Action<Net.CommonData>> send)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		send((res) =>
		{
			// A refused friend request is told with its own notice, as the battle result and league screens do.
			CommonManager.ConfirmDialogType refusal;
			if (friendRefusals.TryGetValue((StatusCode)res.status_code, out refusal))
			{
				cm.OpenConfirmDialog(refusal, (closeDialog) => closeDialog(), string.Empty);
				return;
			}
			if (!NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				return;
			}
			ed.friendListType = listType;
			if (notice == CommonManager.ConfirmDialogType.None)
			{
				OpenReloadFriendList(mode);
				return;
			}
			cm.OpenConfirmDialog(notice, (closeDialog) =>
			{
				closeDialog();
				OpenReloadFriendList(mode);
			});
		});
	}
}
