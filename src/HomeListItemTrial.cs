/*
 * Handles the trial-mission entry: a click, ignored during the tutorial unless isOn is set, plays
 * the mode-change sound and loads the trial stage of the mission scene.
 */
using UnityEngine;

public class HomeListItemTrial : HomeListItem
{
    // トライアルミッションをクリックした時の処理
    public void OnClickTrialMission()
    {
        if (SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn){return ;}
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO ,SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial);
    }    
}
