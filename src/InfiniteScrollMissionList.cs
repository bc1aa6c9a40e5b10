/*
 * Builds the row list for a normal mission list and keeps it in step with scrolling. Initialize
 * keeps each sorted mission that has an entry in ed.missionInfoList, gives it the next listNo,
 * creates its row and sizes the scroll area. Update calls UpdateList while rows exist, and
 * UpdateList fills in missing rows for the window starting at the scroll index. Each row gets the
 * stage's active campaign types, and BackHomeCommonDialog offers a return to the home scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollMissionList : InfiniteScrollMissionListBase
{
	public List< InfiniteScrollMissionListItem.Mission > missions;
	private BeginnerSignDataAsset beginnerSignDataAsset;
	/// <summary>
	/// Kept from Initialize so that UpdateList builds later rows with the same category.
	/// </summary>
	public int stageCategory;
	
	/// <summary>
	/// Only known missions take a listNo, so listNo equals the index in missions. A UnityException
	/// stops the build, and the rows created so far stay.
	/// </summary>
	public override void Initialize(ManagerPageBase _mpb , int _category, Dictionary< int, bool > _missionList, int _sortType)
	{
		try{
			stageCategory = _category;
			mode = MissionListItem.MissionListViewMode.Main;
			
			mpb = _mpb;
			
			// With no prefab the method returns before the old rows are cleared.
			if (listItemPrefab == false)
			{
				return;
			}
			
			//リストクリア
			ResetListItems();
			
			//max数更新
			max = _missionList.Count;
			missions = new List< InfiniteScrollMissionListItem.Mission >();
			int missionCount = 0;
			foreach (KeyValuePair< int , bool > missionInfo in SortByMissionList(_missionList, _sortType))
			{
				if (ed.missionInfoList.ContainsKey((uint)missionInfo.Key) == true)
				{
					//表示リスト生成
					InfiniteScrollMissionListItem.Mission setMission = new InfiniteScrollMissionListItem.Mission(missionCount, (uint)missionInfo.Key, ed.GetMissionInfo((uint)missionInfo.Key), missionInfo.Value);
					
					//アイテム作成
					SetItem(setMission, missionCount, _category);
					
					missions.Add(setMission);
					missionCount ++;
				}
			}

			// Replaces the input count with the kept count, since unknown ids were skipped.
			max = missionCount;
			offsetHeight = 50;
			SetItemSizeParameter(max);
		}catch(UnityException e){
			return;
		}
		
	}

	public override void Start()
	{
		base.Start();
		
		InfiniteScrollMissionListItem[] items = table.GetComponentsInChildren< InfiniteScrollMissionListItem >();

		foreach (var item in items)
		{
			item.Start();
		}
	}
	
	public override void Update()
	{
		base.Update();

		//0個の時はスキップ
		if(max < 1)
		{
			return;
		}

		UpdateList();

	}

	/// <summary>
	/// スクロールに合わせてリストアイテムを表示非表示制御
	/// </summary>
	public override void UpdateList()
	{
		//見えているアイテム数は固定で作っている
		//スクロールによりアイテム見えなくなったら非表示にする
		int pos = GetIdPos();

		// Nothing is built unless the scroll index has moved since the last call.
		if(beforeIdPos == pos)
			return;

		beforeIdPos = pos;

		InfiniteScrollMissionListItem[] items = table.GetComponentsInChildren< InfiniteScrollMissionListItem >();

		// The window size is the smaller of viewCount and the number of existing rows, counted
		// from pos.
		int _count = (table.viewCount >= items.Length) ? items.Length : table.viewCount;
		for (int i = pos; i < pos + _count; i++)
		{	
			if (i < 0) continue;
			// max counts only the known missions, so i stays within
			// missions.Count.
			if (i > max - 1) continue;
			InfiniteScrollMissionListItem.Mission mission = missions[i];
			
			//すでに作られているかチェック
			bool isHit = false;
			// Scans all rows with no break; any row with a matching listNo marks this one as
			// built.
			foreach (InfiniteScrollMissionListItem item in items)
			{
				if (item.listNo == mission.listNo)
				{
					isHit = true;
				}
			}
			
			//作られて居たらスキップ
			if (isHit == true)
			{
				continue;
			}
			
			//作る
			SetItem(mission, i ,stageCategory);
		}
		
		base.UpdateList();
	}
	
	/// <summary>
	/// ib_ItemNo番目のアイテムを準備
	/// </summary>
	private void SetItem(InfiniteScrollMissionListItem.Mission _mission ,int _listNo, int _category)
	{
		GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
		
		// Row n sits at y = -30 - n × (cellHeight + cellPadiding), the same layout the other lists
		// use.
		float yNum = -30 + (float)_listNo * -(cellHeight + cellPadiding);
		Vector3 cellPosition = new Vector3(0f ,yNum ,0f);
		
		go.transform.localPosition = cellPosition;
		go.name = _listNo.ToString();
		
		InfiniteScrollMissionListItem listItem = go.GetComponent< InfiniteScrollMissionListItem >();

		//プレハブがなかったら処理抜け。
		if (listItem == null || _mission == null)
		{
			// Destroyed when the prefab lacks the row component or the mission is null, and
			// nothing is set up.
			DestroyObject(go);
			return;
		}
		
		listItem.listNo = _listNo;
		listItem.mission = _mission;
		listItem.mParentTrans = table.transform;
		listItem.manager = this.gameObject;
		listItem.scrollList = this;
		
		//アイテムのアップデート(やっとく)
		listItem.UpdateTableItem();

		//対象アイテムのキャンペーン状況を確認
		List< uint > campaigns	= new List< uint >();
		// Only the campaign type keys are passed on, and the float values are dropped. Every row
		// of the stage gets the same list.
		Dictionary< GameConfig.MissionCampaignType , float > dic = ed.GetMissionCampaigns((uint)ed.userInfo.selectMissionData.stage_id);
		
		foreach(KeyValuePair<GameConfig.MissionCampaignType , float> kvc in dic)
		{
			campaigns.Add((uint)kvc.Key);
		}

		// The mode is applied before the data.
		listItem.SetMainMode(mode);
		listItem.SetData(ed.userInfo.IsNewMission(_mission.missionId), _mission.clear, (uint)ed.userInfo.selectMissionData.stage_id, (uint)ed.userInfo.selectMissionData.stage_public_id, _mission.missionId, _mission.missionInfo, campaigns);
	}
	
	/// モードを切り替える
	public override void ModeChange(MissionListItem.MissionListViewMode _mode)
	{
		InfiniteScrollMissionListItem[] items = table.GetComponentsInChildren< InfiniteScrollMissionListItem >();
		
		foreach (InfiniteScrollMissionListItem item in items)
		{
			item.ModeChange(_mode);
		}
		
		mode = _mode;
	}
	
	
	/// <summary>
	/// ステージ選択に戻るコモンダイアログ
	/// </summary>
	public void BackHomeCommonDialog()
	{
		// Nothing happens until OK is pressed. Then the callback plays the select sound, loads the
		// home scene and closes the dialog.
		SingleObject< CommonManager >.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.StageNoList, (closeDialogOK) =>
		{
			SingleObject< AudioManager >.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject< ExternalData >.instance.getSEVolume);
			this.sm.LoadScene(SceneList.SceneHome , TransitMode.Home_Home, false, false, null);
			closeDialogOK();
		} );
	}
}
