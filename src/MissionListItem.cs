using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission of a mission list: number and title, stamina cost, cleared and new marks, campaign
/// badge, the times left of a limited mission, and the lock of a mission that opens with the
/// stage's limited jewel total.
/// </summary>
public class MissionListItem : LanguageUtil
{
	public enum MissionListViewMode
	{
		Main,
	}

	public GameObject mainInfo;
	public UILabel missionNoLabel;
	public UILabel titleLabel;
	public UILabel staminaLabel;
	public GameObject clearMark;
	public GameObject newMark;
	public GameObject campaignIcon;
	public GameObject beginnerMark;
	public GameObject limitedTimes;
	public UILabel remainCountLabel;
	public GameObject lockObject;
	public UILabel lockLabel;

	private MissionListViewMode mode = MissionListViewMode.Main;
	private bool isLocked;

	// The wrapper calls this again once the row is filled; Unity calls it by itself first.
	public void Start()
	{
		ModeChange(mode);
	}

	public void ModeChange(MissionListViewMode _mode)
	{
		mode = _mode;
		mainInfo.SetActive(mode == MissionListViewMode.Main);
	}

	public void SetState(bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, ExternalData.LimitedMissionInfo _limitedMissionInfo, List<uint> _campaigns)
	{
		isLocked = false;
		missionNoLabel.text = _publicStageId + "-" + _missionInfo.publicID;
		titleLabel.text = ed.GetLanguageData(_missionInfo.langMissionTitleId);
		staminaLabel.text = _missionInfo.stamina.ToString();
		clearMark.SetActive(_clear);
		newMark.SetActive(_new && !_clear);
		campaignIcon.SetActive(_campaigns != null && _campaigns.Count > 0);
		lockObject.SetActive(false);
		limitedTimes.SetActive(_limitedMissionInfo != null);
		SetRemainTime(null, _limitedMissionInfo);
	}

	/// <summary>
	/// A mission that opens at a limited jewel total: locked, with the total it needs, until the
	/// player has collected that many.
	/// </summary>
	public void SetOpenMissionState(MissionInfo _missionInfo, uint _stageId, BoxCollider _collider)
	{
		uint gemId = ed.nm.GetStageLimitedGemId(_stageId);
		isLocked = ed.getPlayerGemLimitedTotalCount(gemId) < _missionInfo.openJewelLimitedTotalCount;
		lockObject.SetActive(isLocked);
		if (isLocked)
		{
			lockLabel.text = _missionInfo.openJewelLimitedTotalCount.ToString();
			newMark.SetActive(false);
		}
		if (_collider != null)
		{
			_collider.enabled = !isLocked;
		}
	}

	/// <summary>
	/// Shows the times played of a limited mission against its limit; once none are left it takes
	/// no more taps.
	/// </summary>
	public void SetRemainTime(BoxCollider _collider, ExternalData.LimitedMissionInfo _limitedMissionInfo)
	{
		if (_limitedMissionInfo == null)
		{
			return;
		}
		remainCountLabel.text = string.Format(ed.GetLanguageData(LanguageConfig.Mission.NumberOfChallenge), _limitedMissionInfo.count, _limitedMissionInfo.limitedCount);
		if (_collider != null)
		{
			_collider.enabled = !isLocked && _limitedMissionInfo.CanChallenge();
		}
	}
}
