/*
 * Represents one row of the event mission list. Mission carries the row's data, and Awake puts a
 * MissionListItem prefab under the row. SetData, the mode calls and Start pass through to that
 * MissionListItem. Each frame Update refreshes the remaining time through the row's collider, and
 * a click selects the mission and then moves to play mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollEventMissionListItem : InfiniteScrollItemBase
{
	[Serializable]
	public class Mission
	{
		public int listNo;								//リストの何番目か
		public uint missionId;							//ミッションID
		public MissionInfo missionInfo;
		public bool clear;								//クリアしてるか
		/// <summary>
		/// Null when the mission has no limited-time data; SetData then leaves the collider as it
		/// is.
		/// </summary>
		public ExternalData.LimitedMissionInfo limitedMissionInfo = null;

		public Mission(int _listNo, uint _missionId, MissionInfo _missionInfo, bool _clear, ExternalData.LimitedMissionInfo _limitedMissionInfo = null)
		{
			listNo			= _listNo;
			missionId		= _missionId;
			missionInfo		= _missionInfo;
			clear			= _clear;
			limitedMissionInfo = _limitedMissionInfo;
		}
	}
	
	public const float LIST_ITEM_MARGIN = 140.0f;		// ミッションリストアイテムのマージン y軸
	
	// 使用項目
	private Transform m_transform;						// transform
	
	public InfiniteScrollEventMissionList scrollList;
	public GameObject missionPrefab;
	public Mission mission = null;
	
	private MissionListItem item;
	/// <summary>
	/// Set in the inspector; SetData and Update use it to allow or block clicks on the row.
	/// </summary>
	public BoxCollider collider;
	private ExternalData.LimitedMissionInfo limitedMissoinInfo;

	public override void Awake()
	{
		base.Awake();
		
		m_transform = transform;

		//余白とかの理由で子にミッションのプレハブを作る感じ
		GameObject childObj = GameObject.Instantiate(missionPrefab) as GameObject;

		Transform childTrans = childObj.transform;
		childTrans.parent = m_transform;
		childTrans.localScale = Vector3.one;
		childTrans.localPosition = Vector3.zero;
		
		item = GetComponentInChildren< MissionListItem >();
	}
	
	public void SetData(bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, bool _isOpenMission, ExternalData.LimitedMissionInfo _limitedMissoinInfo = null, List< uint > _campaigns = null)
	{
		limitedMissoinInfo = _limitedMissoinInfo;
		// Only a limited mission changes the collider, and CanChallenge decides whether the row
		// can be clicked.
		if(_limitedMissoinInfo != null)
		{
			collider.enabled = _limitedMissoinInfo.CanChallenge();
		}
		item.SetState(_new, _clear, _stageId, _publicStageId, _missionId, _missionInfo, _limitedMissoinInfo, _campaigns);
		if (_isOpenMission)
		{
			// Called after SetState, with the same collider.
			item.SetOpenMissionState(_missionInfo, _stageId, collider);
		}
	}
	
	public void SetMainMode(MissionListItem.MissionListViewMode _mode)
	{
		item.ModeChange(_mode);
	}
	
	public void ModeChange(MissionListItem.MissionListViewMode _mode)
	{
		item.ModeChange(_mode);
	}
	
	
	//セットアップしきれないのでこっちでセットアップする
	public void Start()
	{
		 item.Start();
	}
	
	public override void Update()
	{
		base.Update();
		// Runs every frame with the info from the last SetData, which may be null.
		item.SetRemainTime(collider, limitedMissoinInfo);
	}

	public void OnClickSelectEventMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		
		// Play mode starts only in the callback, once the selection has been set.
		um.SetSelectMissionData(mission.missionId, () =>
		{
			scrollList.mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
		} );
	}
}
