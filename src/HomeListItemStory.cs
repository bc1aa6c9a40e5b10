/*
 * Handles the story-mission entry: a click, gated during the tutorial, plays the mode-change sound
 * and picks the side-story flag for Japan or overseas builds. JudgStoryLoadScene opens the common
 * story top in the home scene only when that flag is set and side-story progress exists; otherwise
 * it opens the normal story stage in the mission scene.
 */
using UnityEngine;

public class HomeListItemStory : HomeListItem
{
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    // ストーリーミッションをクリックした時の処理
    public void OnClickStoryMission()
    {
        if (SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn){return ;}
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO ,SingleObject<ExternalData>.instance.getSEVolume);
        if (SystemConfig.isJapanRom)
        {
            JudgStoryLoadScene(ed.playerParamInfo.isJapanSideStory, ed.progressSideStoryStages.Count > 0);
        }
        else
        {
            JudgStoryLoadScene(ed.playerParamInfo.isOverseasSideStory, ed.progressSideStoryStages.Count > 0);
        }      
    }
    
    // ストーリーミッションをクリックした時のシーン遷移分岐処理
    public void JudgStoryLoadScene(bool isSideStory, bool stageData)
	{
        if (isSideStory && stageData != false )
        {
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_MissionStoryCommonTop);
        }
        else
        {
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal);
        }
    }
}
