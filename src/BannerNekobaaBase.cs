/*
 * Shows a limited-time banner on a page. On click it either opens a news page or checks whether
 * the linked stage can be entered and then loads its scene. SetNekoBaaLimitedBannerData must run
 * before any click, because the click handler reads the stored page info.
 * BannerActionNewsOrTransit works out per category whether the stage is released, whether play
 * count remains and whether the cost and character list checks apply. It then shows a dialog,
 * opens the news or loads the scene. CheckStageOpen shows a not-open dialog with a
 * category-specific text key when the stage is closed.
 */
using UnityEngine;

public class BannerNekobaaBase : MonoBehaviour
{
    private const int BANNER_WIDTH = 327;
    private const int BANNER_HEIGHT = 107;
    private bool isBannerTransit = false;
    private NekobaaPageManager.PageInfoData pageInfoData = null;
    private GameConfig.StageCategory bannerCategory = GameConfig.StageCategory.Story;
    public UITexture bannerTexture = null;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }
    public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

    public void SetNekoBaaLimitedBannerData(GameConfig.StageCategory _category, NekobaaPageManager.PageInfoData _pageInfoData)
    {
        SetBannerTexture(_pageInfoData.limitedInfo.banner_id);

        bannerCategory = _category;
        pageInfoData = _pageInfoData;

        // A nonzero mission stage id makes a click go through the stage checks instead of straight
        // to the news.
        isBannerTransit = (_pageInfoData.limitedInfo.mission_stage_id != 0) ? true : false;
    }

    public void SetBannerTexture(ushort _id)
    {
        if (bannerTexture != null)
        {
            // The texture is applied only when the lookup returns one.
            Texture2D tex = ed.nekoBaaLimitedBanners[_id];
            if (tex != null)
            {
                bannerTexture.mainTexture = tex;
                bannerTexture.material = ResourceManager.CreateMaterial(tex);
                bannerTexture.width = 327;
                bannerTexture.height = 107;
            }
        }
    }

    public void BannerActionNewsOrTransit(GameConfig.StageCategory _category, uint _stageId, ushort _newsId)
    {
        bool _need_release = false;
        bool _is_release = false;
        bool _is_remain = true;
        bool _is_released_confirm = false;

        TransitMode _mode = TransitMode.Transit_NONE;
        string _scene = string.Empty;

        // With stage id 0 only the news page opens, and no checks run.
        if (_stageId < 1)
        {
            SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(_newsId);
            return;
        }

        // The date check is the starting value; several cases below replace or narrow it.
        _is_release = ed.IsOpenDateStage(_category, _stageId);

        switch (_category)
        {
            // Roles of the flags: _need_release shows the not-released dialog when the stage is
            // closed, _is_remain blocks on used-up play counts, and _is_released_confirm skips the
            // cost and character list checks.
            case GameConfig.StageCategory.Story:
                _need_release = true;
                _mode = TransitMode.Mission_Story_Mission_Normal;
                _scene = SceneList.SceneMission.ToStringFromEnum();
                break;
            case GameConfig.StageCategory.Event:
                _mode = TransitMode.Mission_Event_Mission;
                _scene = SceneList.SceneMission.ToStringFromEnum();
                // Only Event and Trial check the remaining limited play count; other categories
                // keep true.
                _is_remain = ed.isRemainLimitedMissionCount((int)_category, (int)_stageId);
                break;
            case GameConfig.StageCategory.Trial:
                _mode = TransitMode.Mission_Event_Mission_Trial;
                _scene = SceneList.SceneMission.ToStringFromEnum();
                _is_remain = ed.isRemainLimitedMissionCount((int)_category, (int)_stageId);
                break;
            case GameConfig.StageCategory.StoryHard:
                _need_release = true;
                _is_release = _is_release ? ed.IsReleaseStoryHard() : false;
                _mode = TransitMode.Mission_Story_Mission_Hard;
                _scene = SceneList.SceneMission.ToStringFromEnum();
                break;
            case GameConfig.StageCategory.SRoad:
                // SRoad ignores the date check: it is released only when the stage is the open
                // tower stage and an open tower exists.
                _is_release = ed.openTowerStageId == _stageId;
                _is_release = _is_release ? ed.isExistOpenTower : false;
                _mode = TransitMode.Tower_Top;
                _scene = SceneList.SceneTower.ToStringFromEnum();
                break;
            case GameConfig.StageCategory.League:
            case GameConfig.StageCategory.RTPvPChamp:
                _is_release = ed.getCurrentLeagueSeasonId == _stageId;
                // Because of the conditional, SetLeagueMissionData is called only when the season
                // id matches.
                _is_release = _is_release ? ed.SetLeagueMissionData() : false;
                _mode = TransitMode.League_Top;
                _scene = SceneList.SceneLeague.ToStringFromEnum();
                _is_released_confirm = true;
                break;
            case GameConfig.StageCategory.Arena:
                // Arena is never released here, so it always takes the closed branch: the news
                // page if a news id is set, otherwise the stage-open check.
                _is_release = false;
                _is_released_confirm = true;
                break;
            case GameConfig.StageCategory.SideStory:
                _need_release = true;
                _mode = TransitMode.Mission_Story_Mission_SideStoryNormal;
                _scene = SceneList.SceneMission.ToStringFromEnum();
                break;
            case GameConfig.StageCategory.SideStoryHard:
                _need_release = true;
                _is_release = _is_release ? ed.IsReleaseSideStoryHard() : false;
                _mode = TransitMode.Mission_Story_Mission_SideStoryHard;
                _scene = SceneList.SceneMission.ToStringFromEnum();
                break;
        }

        // Categories without a case keep Transit_NONE and an empty scene name.
        var _transitParam = new TransitParam(_scene, _mode, _stageId);

        // Closed-branch trace: StoryHard with hard mode not released shows the not-released
        // dialog, while an Event stage outside its dates with news id 5 opens that news instead.
        if (!_is_release)
        {
            if (_need_release)
            {
                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotReleaseThisMission, delegate (System.Action closeDialog)
                {
                    closeDialog();
                }, string.Empty);
            }
            else if (_newsId != 0)
            {
                SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(_newsId);
            }
            else
            {
                // Both calls to CheckStageOpen in this file pass Event, so only its stage-open
                // branch is reached from here.
                CheckStageOpen(GameConfig.StageCategory.Event, (int)_stageId);
            }

            return;
        }

        if (!_is_remain)
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ExceedLimit, delegate (System.Action _dialog)
            {
                _dialog();
            }, false);
            return;
        }

        // release
        if (TimeUtility.GetNow() > pageInfoData.limitedInfo.endTime)
        {
            CheckStageOpen(GameConfig.StageCategory.Event, (int)_stageId);
        }
        else
        {
            if (!_is_released_confirm)
            {
                // The character list check runs only when cost is not over; the delegate passed
                // here loads the unit menu scene.
                if (!um.IsCostOver(_transitParam, delegate { um.sm.LoadScene(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top, false); })
                    && !um.CheckCharaListFull(null))
                {
                    um.LoadSceneFromTransitParam(_transitParam);
                }
            }
            else
            {
                um.LoadSceneFromTransitParam(_transitParam);
            }
        }
    }

    public void OnClickBannerButton()
    {
        // The select sound plays before either action.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        if (isBannerTransit)
        {
            BannerActionNewsOrTransit(bannerCategory, pageInfoData.limitedInfo.mission_stage_id, pageInfoData.limitedInfo.news_id);
        }
        else
        {
            SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(pageInfoData.limitedInfo.news_id);
        }
    }

    /// <summary>
    /// Returns false and shows a not-open dialog when the category's open data does not match id;
    /// categories with no case return true.
    /// </summary>
    private bool CheckStageOpen(GameConfig.StageCategory category, int id)
    {
        switch (category)
        {
            case GameConfig.StageCategory.Story:
            case GameConfig.StageCategory.Event:
            case GameConfig.StageCategory.StoryHard:
            case GameConfig.StageCategory.Trial:
            case GameConfig.StageCategory.SideStory:
            case GameConfig.StageCategory.SideStoryHard:
            
                if (!ed.IsOpenStage((uint)id))
                {
                    OpenConfirmDialog("system_1024");
                    return false;
                }
                break;

            case GameConfig.StageCategory.League:
            case GameConfig.StageCategory.RTPvPChamp:
                
                var _lvpvpOpenData = ed.getLeagueOpenData;

                // Open data that is null counts as closed.
                if (_lvpvpOpenData == null || (int)_lvpvpOpenData.rtpvp2_id != id)
                {
                    OpenConfirmDialog("common_name_633");
                    return false;
                }
                break;

            case GameConfig.StageCategory.SRoad:

                var _srPvPData = ed.openTowerStageOpenData;

                if (_srPvPData == null || (long)_srPvPData.mission_stage_id != id)
                {
                    OpenConfirmDialog("common_name_561");
                    return false;
                }
                break;

            case GameConfig.StageCategory.Arena:

                var _pvpData = ed.getOpenPvPData;

                if (_pvpData == null || _pvpData.pvp_id != id)
                {
                    OpenConfirmDialog("common_name_55");
                    return false;
                }
                break;

        }

        return true;
    }

    private void OpenConfirmDialog(string placeName)
    {
        // The callback only closes the dialog; placeName is passed through as the dialog's extra
        // argument.
        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotOpenMission, delegate (System.Action dialog)
        {
            dialog();

        }, placeName);
    }
}
