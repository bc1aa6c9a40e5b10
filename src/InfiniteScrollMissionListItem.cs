/*
 * Represents one row of the normal mission list. Mission carries the row's data, and Awake puts a
 * MissionListItem prefab under the row. SetData, the mode calls and Start pass through to that
 * MissionListItem. Both click handlers select the mission and move to play mode once the selection
 * is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollMissionListItem : InfiniteScrollItemBase
{
	[Serializable]
	public class Mission
	{
		public int listNo;								//リストの何番目か
		public uint missionId;							//ミッションID
		public MissionInfo missionInfo;
		public bool clear;								//クリアしてるか
		
		public Mission(int _listNo, uint _missionId, MissionInfo _missionInfo, bool _clear)
		{
			listNo			= _listNo;
			missionId		= _missionId;
			missionInfo		= _missionInfo;
			clear			= _clear;
		}
	}

	public const float LIST_ITEM_MARGIN = 140.0f;		// ミッションリストアイテムのマージン y軸
	
	// 使用項目
	private Transform m_transform;						// transform
	
	public InfiniteScrollMissionList scrollList;
	public GameObject missionPrefab;
	public Mission mission = null;
	/// <summary>
	/// Found under this row in Awake, so it is null before Awake has run.
	/// </summary>
	private MissionListItem item;
	
	public override void Awake()
	{
		base.Awake();
		
		m_transform = transform;

		//余白とかの理由で子にミッションのプレハブを作る感じ
		GameObject childObj = GameObject.Instantiate(missionPrefab) as GameObject;

		// The child sits at the row origin with unit scale. item is searched for after parenting,
		// so the search finds the new child.
		Transform childTrans = childObj.transform;
		childTrans.parent = m_transform;
		childTrans.localScale = Vector3.one;
		childTrans.localPosition = Vector3.zero;
		
		item = GetComponentInChildren< MissionListItem >();
	}
	
	public void SetData(bool _new, bool _clear, uint _stageId, uint _publicStageId, uint _missionId, MissionInfo _missionInfo, List< uint > _campaigns = null)
	{
		// Normal missions carry no limited-time info, so null fills that slot.
		item.SetState(_new, _clear, _stageId, _publicStageId, _missionId, _missionInfo, null, _campaigns);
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
	}
	
	public void OnClickSelectStoryMission()
	{
		SingleObject< AudioManager >.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume);
		
		// The transition waits until SetSelectMissionData calls back.
		um.SetSelectMissionData(mission.missionId, () =>
		{
			scrollList.mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
		} );
	}
	
	public void OnClickSelectHardMission()
	{
		SingleObject< AudioManager >.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume);
		
		// Same flow as OnClickSelectStoryMission.
		um.SetSelectMissionData(mission.missionId, () =>
		{
			scrollList.mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
			
		});
	}
	
}
