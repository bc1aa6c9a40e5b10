using UnityEngine;

/// <summary>
/// The friend screens (scenes SceneFriendMenu and SceneFriend): the friend menu, the friend,
/// request, accept and support lists, and the actions of the friend detail window.
/// </summary>
public class FriendPageManager : ScenePageManagerBase
{
	// The friend top lists: the support list (a solo mission's helper choice) shows the players of
	// nm.supportListData, a tap on one (FriendListItem.OnClickSelectFriend) picks the helper; the friend,
	// request and accept lists show the players of nm.friendListData (reloaded when the page opens) that
	// ed.friendListType asks for, a tap on one opens his detail.
	public class PageFriendTop : PageBase
	{
		private object builtFrom;
		private ExternalData.FriendListType builtType;

		public PageFriendTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			Build();
			if (mpb.transitMode != TransitMode.Friend_Top_Support)
			{
				mpb.nm.FriendList((res) => { });
			}
		}

		// The page stays on between the lists: new list data or another list builds the rows again.
		public override void Update()
		{
			base.Update();
			if (isOn && (Source() != builtFrom || ed.friendListType != builtType))
			{
				Build();
			}
			// A co-op guest in the host's room with its players: the guest's standby (its connecting ends).
			if (isOn && (mpb.transitMode == TransitMode.Friend_MultiTop || mpb.transitMode == TransitMode.Friend_MultiTop_mode) && mpb.um.IsTransitToGuestStandby())
			{
				mpb.sm.LoadScene(SceneList.SceneLocation, mpb.transitMode == TransitMode.Friend_MultiTop ? TransitMode.Location_Top_mission_Guest_standby
					: TransitMode.Location_Top_mission_Guest_mode_standby, false);
			}
		}

		private object Source()
		{
			return mpb.transitMode == TransitMode.Friend_Top_Support ? (object)mpb.nm.supportListData : mpb.nm.friendListData;
		}

		private void Build()
		{
			builtFrom = Source();
			builtType = ed.friendListType;
			NGUITools.DestroyChildren(fpm.friendListGrid.transform);
			System.Collections.Generic.IEnumerable<Net.FriendData> friends = mpb.nm.supportListData;
			if (mpb.transitMode != TransitMode.Friend_Top_Support)
			{
				Net.FriendStatus status;
				if (mpb.nm.friendListData == null || mpb.nm.friendListData.friend_list == null || !listStatus.TryGetValue(builtType, out status))
				{
					return;
				}
				friends = System.Linq.Enumerable.Where(mpb.nm.friendListData.friend_list.Values, f => f.friend_status == (byte)status);
			}
			if (friends == null)
			{
				return;
			}
			foreach (Net.FriendData friend in friends)
			{
				ResourceManager.CreateObject<FriendListItem>(fpm.friendListItemPrefab, fpm.friendListGrid.transform).SetDialogFriendState(friend);
			}
			fpm.friendListGrid.Reposition();
		}

		// The search page, and the detail of the player it found, show no list.
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode > TransitMode.Friend_Menu_Top && transitMode <= TransitMode.Friend_HelperSetting_Location && !fpm.IsSearchMode(transitMode);
		}
	}

	// The friend_status of the players each list shows: friends, the players asked, the players asking (none from our side).
	private static readonly System.Collections.Generic.Dictionary<ExternalData.FriendListType, Net.FriendStatus> listStatus = new System.Collections.Generic.Dictionary<ExternalData.FriendListType, Net.FriendStatus>
	{
		{ ExternalData.FriendListType.List, Net.FriendStatus.Friend },
		{ ExternalData.FriendListType.Request, Net.FriendStatus.Accept_Friend },
		{ ExternalData.FriendListType.Accept, Net.FriendStatus.None },
	};

	// The detail window of the player ed.selectPlayerId, with the buttons of the list he was picked from (or of the search).
	public class PageFriendDetail : PageBase
	{
		public PageFriendDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			LeagueFriendDetail.Caller caller = fpm.searchFriend != null ? LeagueFriendDetail.Caller.SerchId
				: ed.friendListType == ExternalData.FriendListType.Accept ? LeagueFriendDetail.Caller.AcceptList
				: ed.friendListType == ExternalData.FriendListType.Request ? LeagueFriendDetail.Caller.RequestList : LeagueFriendDetail.Caller.FriendList;
			fpm.friendDetail.fpm = fpm;
			fpm.friendDetail.SetFriendDetail(fpm.searchFriend ?? ed.GetFriendData(ed.selectPlayerId), caller);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Friend_Detail;
		}
	}

	public Transform rootPageFriendMenuTop;
	public InfiniteScrollList menuList;
	public Transform rootPageFriendTop;
	public UIGrid friendListGrid;
	public GameObject friendListItemPrefab;
	public LeagueFriendDetail friendDetail;
	public Transform rootPageFriendSearch;
	public UILabel searchDescriptionLabel;
	public UIInput searchIdInput;
	// The player the search found (his detail shows the search's buttons); none once a list's player is picked.
	private Net.FriendData searchFriend;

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
		pages.AddPage(new PageFriendDetail(this, friendDetail.transform));
		pages.AddPage(new ModePage(this, rootPageFriendSearch, IsSearchMode));
		searchDescriptionLabel.text = ed.GetLanguageData(LanguageConfig.PageSerchFriend.InputDescription);
	}

	private bool IsSearchMode(TransitMode mode)
	{
		return mode == TransitMode.Friend_SearchFriend || mode == TransitMode.Friend_Detail && searchFriend != null;
	}

	// The search page's button: the player of the public id entered, looked up on the server, shows in his detail.
	public void OnClickSearchFriend()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		string publicId = searchIdInput.value;
		nm.Detail(publicId, (res) =>
		{
			if (!NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				return;
			}
			searchFriend = System.Linq.Enumerable.FirstOrDefault(nm.friendDetailData.friend_list.Values);
			if (searchFriend == null)
			{
				cm.OpenConfirmDialog(publicId == ed.userInfo.playerData.u_status.public_id ? CommonManager.ConfirmDialogType.SearchMySelf
					: CommonManager.ConfirmDialogType.NothingSearchFriend, null);
				return;
			}
			ed.selectPlayerId = searchFriend.player_id;
			sm.TransitTo(TransitMode.Friend_Detail);
		});
	}

	// Reloads the friend lists from the server, then shows the given list in place of the detail and the list or search
	// that opened it: Back leaves it for the page before them (the friend menu), as from a list opened there.
	public void OpenReloadFriendList(TransitMode mode)
	{
		nm.FriendList((res) =>
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				sm.DropLastHistory();
				sm.TransitTo(mode, true);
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

	// A player picked from the friend, request or accept list: his detail window.
	public void OnClickSelectFriend(Net.FriendData friend)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		ed.selectPlayerId = friend.player_id;
		searchFriend = null;
		sm.TransitTo(TransitMode.Friend_Detail);
	}

	// ---- the friend detail window (the friend is ed.selectPlayerId) ----

	public void OnClickFriendRequest(Net.FriendData friendData)
	{
		SendAndReload(ExternalData.FriendListType.Request, TransitMode.Friend_Top_Request, CommonManager.ConfirmDialogType.FriendRequestApply,
			callback => nm.Request(friendData.player_id, callback), friendData.player_name);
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
			byte flag = (byte)(friend.favorite_flag == 0 ? 1 : 0);
			nm.Favorite(friend.player_id, flag, (res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					friend.favorite_flag = flag;
					friendDetail.ResetFavoriteButton();
				}
			});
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

	// Sends the request; on success shows the notice (if any, its body filled with args), then reloads and shows the list.
	private void SendAndReload(ExternalData.FriendListType listType, TransitMode mode, CommonManager.ConfirmDialogType notice, System.Action<System.Action<Net.CommonData>> send, params object[] args)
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
			}, args);
		});
	}
}
