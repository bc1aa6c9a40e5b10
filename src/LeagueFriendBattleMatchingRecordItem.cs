/*
 * Displays one opponent row for a league friend battle. Awake creates a FriendListItem from the
 * prefab under the anchor, and both SetMatchingRecordItem overloads fill it, so Awake must run
 * before them. The record overload shows the title points and a win, lose or draw marker. The
 * FriendData overload hides all result markers and shows title points only when not in a friend
 * battle.
 */
using UnityEngine;

public class LeagueFriendBattleMatchingRecordItem : LanguageUtil {
	public GameObject friendListItemPrefab;    
	public Transform friendListItemAnchor;

    public GameObject titlePointString;
    public UILabel titlePointLabel;
    
    public GameObject resultWin;
    public GameObject resultLose;
    public GameObject resultDraw;

    private FriendListItem friendListItem;

	// Use this for initialization
    public void Awake()
    {
        friendListItem = ResourceManager.CreateObject<FriendListItem>(friendListItemPrefab, friendListItemAnchor);
    }

    public void SetMatchingRecordItem(InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord record)
    {
        friendListItem.SetFriendState(record.ToFriendData());
        // The points are converted to a string before formatting, so the format string gets the
        // plain number text.
        titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), record.titlePoint.ToString());
        
        // All three markers are cleared first, so a reused row never keeps an old result; a result
        // outside Win, Lose and Draw leaves all three hidden.
        resultWin.SetActive(false);
        resultLose.SetActive(false);
        resultDraw.SetActive(false);

        switch(record.result)
        {
            case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Win:
                resultWin.SetActive(true);
                break;
            case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Lose:
                resultLose.SetActive(true);
                break;
            case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Draw:
                resultDraw.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void SetMatchingRecordItem(Net.FriendData opponentPlayerData, uint titlePoint)
    {
        friendListItem.SetFriendState(opponentPlayerData);

        // In a friend battle, both the caption and the value label are hidden; the other branch
        // reactivates only the caption object and sets the label text.
        if(ed.isFriendBattle)
        {
            titlePointString.SetActive(false);
            titlePointLabel.gameObject.SetActive(false);
        }
        else
        {
            titlePointString.SetActive(true);
            titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), titlePoint.ToString());
        }

        resultWin.SetActive(false);
        resultLose.SetActive(false);
        resultDraw.SetActive(false);
    }

    public void SetFriendRequestButtonActive(bool enabled)
    {
        // Reaches through the nested FriendListItem to show or hide its friend request button.
        friendListItem.resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(enabled);
    }



}
