using System.Linq;
using UnityEngine;

/// <summary>
/// A player card: name, rank, leader unit and last play time, with a friend request button where the
/// screen offers one (battle result, league records).
/// </summary>
public class FriendListItem : LanguageUtil
{
	[System.Serializable]
	public class ResultFriendRequest
	{
		public CommonButtonSetting CbsResultFriendRequestButton;
	}

	public UILabel nameLabel;
	public UILabel rankLabel;
	public UILabel lastPlayTimeLabel;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public ResultFriendRequest resultFriendRequest = new ResultFriendRequest();

	[HideInInspector]
	public Net.FriendData friendData;

	private UnitIconBase unitIcon;

	public void SetFriendState(Net.FriendData _friendData, Unit[] _units = null)
	{
		SetCard(_friendData);
		bool isFriend = IsFriend(_friendData.player_id);
		resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(true);
		resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(isFriend);
	}

	/// <summary>
	/// The card inside the friend dialog: no request button.
	/// </summary>
	public void SetDialogFriendState(Net.FriendData _friendData)
	{
		SetCard(_friendData);
		resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// A player met in the last battle, offered as a new friend.
	/// </summary>
	public void SetFriestMeetingRequestFriendState(Net.FriendData _friendData)
	{
		SetCard(_friendData);
		resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(true);
		resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(IsFriend(_friendData.player_id));
	}

	/// <summary>
	/// The request button: the screen showing this card asks for confirmation, then sends it.
	/// </summary>
	public void OnClickFriendRequest()
	{
		if (friendData == null || IsFriend(friendData.player_id))
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		ManagerPageBase page = sm.GetNowSceneCache();
		if (page == null)
		{
			return;
		}
		if (page.battleResultPageManager != null)
		{
			page.battleResultPageManager.OpenFriendRequestConfirmWindow(this, true);
		}
		else if (page.leaguePageManager != null)
		{
			LeaguePageManager.PageLeagueFriendRequestConfirm confirm = page.pages.list.OfType<LeaguePageManager.PageLeagueFriendRequestConfirm>().FirstOrDefault();
			if (confirm != null)
			{
				confirm.Open(this, true);
			}
		}
	}

	// A tap on the card: in the support list it picks that player as the helper, in the other friend lists it opens his detail.
	public void OnClickSelectFriend()
	{
		// In the league a player of its lists opens his detail over the list.
		LeaguePageManager league = sm.GetNowSceneCache() as LeaguePageManager;
		if (friendData != null && league != null)
		{
			league.OpenTeamDetail(friendData, league.transitMode);
			return;
		}
		FriendPageManager page = sm.GetNowSceneCache() as FriendPageManager;
		if (friendData == null || page == null)
		{
			return;
		}
		if (page.transitMode == TransitMode.Friend_Top_Support)
		{
			page.OnClickSelectSupport(friendData);
		}
		else
		{
			page.OnClickSelectFriend(friendData);
		}
	}

	private void SetCard(Net.FriendData _friendData)
	{
		friendData = _friendData;
		nameLabel.text = friendData.player_name;
		rankLabel.text = friendData.player_rank.ToString();
		lastPlayTimeLabel.text = friendData.last_access_date == default(System.DateTime) ? string.Empty : ed.GetLastTimeText(friendData.last_access_date);
		if (unitIcon == null)
		{
			unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
		}
		Net.CharaData leader = friendData.charas != null && friendData.charas.Length > 0 && friendData.charas[0] != null ? friendData.charas[0] : new Net.CharaData(friendData);
		if (leader.chara_id > 0u)
		{
			unitIcon.EditUnitData(false, false, false, leader, false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1u);
		}
		else
		{
			unitIcon.SetEject(false);
		}
	}

	private bool IsFriend(ulong _playerId)
	{
		var friends = SingleObject<NetworkManager>.instance.friendListData;
		return friends != null && friends.friend_list != null && friends.friend_list.ContainsKey(_playerId.ToString());
	}
}
