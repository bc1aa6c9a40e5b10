using UnityEngine;

// The reward dialog of a result page: it is shown while its page runs and plays its opening when
// it is opened (the result opens it just before its page starts). It shows the mission's clear
// rewards: the coins (the mission's and those picked up in the battle), the experience and the
// number of units dropped.
public class ResultHostDialog : MonoBehaviour
{
	public GameObject window;
	public TweenScale openTween;
	public UILabel coinLabel;
	public UILabel expLabel;
	public UILabel dropLabel;

	public void PageStart()
	{
		gameObject.SetActive(true);
	}

	public void PageEnd()
	{
		window.SetActive(false);
		gameObject.SetActive(false);
	}

	public void Open()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		MissionInfo mission = ed.GetMissionInfo(ed.missionId);
		coinLabel.text = ((mission == null ? 0 : mission.coin) + ed.userInfo.selectMissionData.getCoin).ToString();
		expLabel.text = (mission == null ? 0 : mission.charaExp).ToString();
		dropLabel.text = ed.dropResultDataList.Count.ToString();
		window.SetActive(true);
		openTween.ResetToBeginning();
		openTween.PlayForward();
	}
}
