/*
 * Builds the stage list for a category and keeps it in step with scrolling. Initialize keeps only
 * stages that are open by date and by mission, have open data and aren't hidden by the beginner or
 * event-challenge rules. It sorts them in the category's order and creates one screen of rows at
 * once. Update calls UpdateList while max is above zero, and UpdateList creates missing rows for
 * the window at the scroll index. Outside the tutorial, each new row also gets a beginner mark.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollStageList : InfiniteScrollBase
{
	public List< InfiniteScrollStageListItem.Stage > stages;			// ミッションのリスト
	
	public GameObject beginnerIconPrefab;
	
	public UIManager um
	{
		get
		{
			return SingleObject< UIManager >.instance;
		}
	}

	// 初期化
	public void Initialize(ManagerPageBase _mpb , int _category , Dictionary<int , bool> stageList = null)
	{
		mpb = _mpb;		
		if(!listItemPrefab)
		{
			return;
		}
		
		//リストクリア
		ResetListItems();

		//max数更新
		max = stageList.Count;
		
		// Read once. When achievement 1 is all complete, every Beginner stage is left out.
		bool isAllcompleteAchievementType1 = ed.getAchievementProgress(1).isAllcomplete;
		
		//ソートする
		stages = new List< InfiniteScrollStageListItem.Stage >();
		int stageCount = 0;
		foreach (KeyValuePair< int , bool > stageInfo in stageList)
		{
			StageData stageData = ed.GetStageData((GameConfig.StageCategory)_category, stageInfo.Key);
			
			if (stageData != null)
			{
				bool isOpenDataStage = ed.IsOpenDateStage((GameConfig.StageCategory)_category, (uint)stageData.id);
				bool isOpenMission = ed.IsOpenMission((GameConfig.StageCategory)_category, (uint)stageData.id);

				// A stage is kept only when both the date check and the mission check pass and
				// open info exists.
				if (isOpenDataStage)
				{
					if(isOpenMission)
					{
						Net.StageOpenData openInfo = ed.GetOpenDataStageNearest((uint)stageData.id);
						if(openInfo == null)
						{
							continue;
						}
						
						StageInfo.SubCategory subCategory = (StageInfo.SubCategory)stageData.subCategory;
						if(subCategory == StageInfo.SubCategory.Beginner)
						{
							if(isAllcompleteAchievementType1)
							{
								continue;
							}
						}
						
						// stageCount rises only for kept stages, and the sort below may reorder
						// them. Rows are placed by their index in stages, not by this count.
						InfiniteScrollStageListItem.Stage setMission = new InfiniteScrollStageListItem.Stage(stageCount, stageCount, openInfo.sort_no, stageData, stageInfo.Value, ed.IsNewStage((GameConfig.StageCategory)_category, (uint)stageData.id));
						if(setMission.stageData.subCategory == (int)StageInfo.SubCategory.EventChallenge)	// イベントの期間限定ノーマルクエストは除く)
						{
							// Event-challenge stages stay only while isRemainLimitedMissionCount
							// reports a remaining count.
							if (!ed.isRemainLimitedMissionCount(stageData.category, stageData.id))
							{
								continue;
							}
						}
						stages.Add(setMission);
						stageCount ++;
					}
				}
			}
		}

		// Side stories and any unlisted category show in descending sort number, while Event and
		// Trial show in ascending order.
		switch((GameConfig.StageCategory)_category)
		{
		case GameConfig.StageCategory.SideStory:
		case GameConfig.StageCategory.SideStoryHard:
			stages.Sort(InfiniteScrollStageListItem.Stage.CompareSortNoDesc);
			break;
		case GameConfig.StageCategory.Event:
		case GameConfig.StageCategory.Trial:
			stages.Sort(InfiniteScrollStageListItem.Stage.CompareSortNo);
			break;
		default:
			stages.Sort(InfiniteScrollStageListItem.Stage.CompareSortNoDesc);
			break;
		}
		
		//1画面分の情報はこの時点で生成できる
		int viewCount = System.Math.Min(stages.Count, table.viewCount);
		for (int i = 0; i < viewCount; i++)
		{
			SetItem(stages[i], i);
		}
		
		offsetHeight = 50;
		// The scroll area is sized from the kept stages, while max stays at the input count.
		SetItemSizeParameter(stages.Count);
		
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
		
		if(beforeIdPos == pos)
			return;

		beforeIdPos = pos;

		InfiniteScrollStageListItem[] items = table.GetComponentsInChildren< InfiniteScrollStageListItem >();

		int _count = (table.viewCount >= items.Length) ? items.Length : table.viewCount;
		for (int i = pos; i < pos + _count; i++)
		{
			if (i < 0) continue;
			if (i > max - 1) continue;
				
			// max comes from stageList.Count and can exceed stages.Count after filtering, so this
			// guard keeps i inside stages.
			if(stages.Count < i+1)
			{
				continue;
			}
			
			InfiniteScrollStageListItem.Stage stage = stages[i];

			if(stage == null)
			{
				continue;
			}
			
			//すでに作られているかチェック
			bool isHit = false;
			foreach (InfiniteScrollStageListItem item in items)
			{
				// Matches on i directly, since rows are numbered by their position in stages.
				if (item.listNo == i)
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
			SetItem(stage, i);
		}
		
		base.UpdateList();
	}
	
	/// <summary>
	/// ib_ItemNo番目のアイテムを準備
	/// </summary>
	private void SetItem(InfiniteScrollStageListItem.Stage _stage ,int _listNo)
	{
		GameObject obj = NGUITools.AddChild(table.gameObject, listItemPrefab);
		
		// Example with cellHeight 140 and cellPadiding 10: row 3 sits at -30 - 3 × 150 = -480.
		float yNum = -30 + (float)_listNo * -(cellHeight + cellPadiding);
		Vector3 cellPosition = new Vector3(0f ,yNum ,0f);
		
		obj.transform.localPosition = cellPosition;
		obj.name = _listNo.ToString();
		
		InfiniteScrollStageListItem listItem = obj.GetComponent< InfiniteScrollStageListItem >();
		
		//プレハブがなかったら処理抜け。
		if (listItem == null || _stage == null || _stage.stageData == null)
		{
			DestroyObject(obj);
			return;
		}
		
		listItem.listNo = _listNo;
		listItem.stage = _stage;
		listItem.mParentTrans = table.transform;
		listItem.manager = this.gameObject;
		listItem.scrollList = this;
		
		//アイテムのアップデート(やっとく)
		listItem.UpdateTableItem();
		
		// The open data comes from GetOpenDateStage here, not from the nearest open data used by
		// Initialize's filter.
		Net.StageOpenData openInfo = ed.GetOpenDateStage(_stage.stageData);
		
		listItem.SetDataStageListItem(_stage, openInfo);
		
		//初回挑戦者演出
		if(!SingleObject<TutorialManager>.instance.isTutorialPlay)
		{
			um.CreateStageBeginnerMark(_stage.stageData, ed.beginnerSignDataList, ed.beginnerSignCommonParameters, obj.transform, ed.getPlayerRank, beginnerIconPrefab);
		}
	}
}
