/*
 * Keeps the arena entry of the home carousel in step with whether a PvP event is open: Initialize
 * creates the PvP campaign item and fills the state, and each LateUpdate after initialization
 * calls SetPvPData again. When the event is open, SetPvPData writes the remaining-time label and
 * recreates the campaign item if it is missing. When the event is closed, it grays the entry and
 * destroys the item. LoopFadeLabels is a separate coroutine that fades paired labels and sprites
 * in and out, one pair at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Net;

public class HomeListItemPvP : HomeListItem
{
    private CampaignItemController campaignController;

	public GameObject campainParent;			// キャンペーンの親.
    public UILabel stateLabel = null;           // 状態ラベル.

    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    private UIManager um { get { return SingleObject<UIManager>.instance; } }

    public override ItemType GetItemType()
    {
        return ItemType.Arena;
    }

    private void Start()
    {
    }

    private void End()
    {
    }

    // 初期化を行う.
    public override void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm)
    {
        base.Initialize(_rollListAdviser, _hm);

        hm.cm.campaignUIManager.CreateCampainItem (ref campaignController, CampaignUIManager.CampaignType.PvP, campainParent.transform);
        SetPvPData();
    }

    void LateUpdate()
    {
        if (!isInitialize)
        {
            return;
        }

        SetPvPData();
    }

    /// <summary>
    /// ループでフェードイン・フェードアウトする.
    /// </summary>
    private IEnumerator LoopFadeLabels(List<UILabel> _labelList, List<UISprite> _spriteList)
    {
        // Alpha step per frame, so each fade takes about ten frames; the outer loop never exits,
        // so the coroutine runs until it is stopped.
        float vary = 0.1f;

        while (true)
        {
            // Both lists are indexed by the label index, so _spriteList must be at least as long
            // as _labelList; null entries are skipped but still take their frames.
            for (int i = 0; i < _labelList.Count; i++)
            {
                // フェードイン.
                float alpha = 0;
                bool continueLoop = true;
                while (continueLoop)
                {
                    alpha += vary;
                    if (alpha > 1)
                    {
                        alpha = 1;
                        continueLoop = false;
                    }

                    if (_labelList[i] != null) { _labelList[i].alpha = alpha; }
                    if (_spriteList[i] != null) { _spriteList[i].alpha = alpha; }
                    yield return null;
                }

                // 時間待ち.
                for (int wait = 0; wait < 60; wait++)
                {
                    yield return null;
                }

                // フェードアウト.
                continueLoop = true;
                while (continueLoop)
                {
                    alpha -= vary;
                    if (alpha < 0)
                    {
                        alpha = 0;
                        continueLoop = false;
                    }

                    if (_labelList[i] != null) { _labelList[i].alpha = alpha; }
                    if (_spriteList[i] != null) { _spriteList[i].alpha = alpha; }
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// PvPをクリックした時の処理
    /// </summary>        
    public void OnClickPvP()
	{
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn ){return ;}
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO ,SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickArena ();
    }

    /// <summary>
    /// PvPのデータを設定する.
    /// </summary>
    private void SetPvPData()
    {
        // 開催中か.
        if (ed.isExsistOpenPvP)
        {
            PvPData pvpData = ed.getOpenPvPData;
            stateLabel.text = string.Format("{0}{1}", ed.GetLanguageData("system_1200"), ed.GetPvPRemainTime(pvpData.ed_date));

            // Recreates the item if it was destroyed while the event was closed.
            if (campaignController == null) { hm.cm.campaignUIManager.CreateCampainItem (ref campaignController, CampaignUIManager.CampaignType.PvP, campainParent.transform); }
        }
        else
        {
            bg.color = Color.gray;
            textureString.color = Color.gray;

            stateLabel.text = ed.GetLanguageData("system_550");    // 次の開催をお待ちください.
            // Clearing the reference lets the open branch create a new item once the event
            // reopens.
            if (campaignController != null)
            {
                Destroy(campaignController.gameObject);
                campaignController = null;
            }
        }
    }
}
