/*
 * Builds the visible rows for an event stage's mission list and keeps them in step with scrolling.
 * Initialize walks the sorted mission map and drops two kinds of mission: tutorial missions whose
 * predecessor isn't cleared, and locked jewel-limited missions past the first locked one. It
 * stores the kept rows in missions and creates a child object for each. It may then show a dialog
 * naming jewel-limited missions that are already unlocked, sizes the scroll area from
 * missions.Count and attaches beginner icons, possibly after an auto-scroll. Update calls
 * UpdateList each frame while rows exist, and UpdateList creates the rows in the visible window
 * that have no child yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollEventMissionList : InfiniteScrollMissionListBase
{
	public List< InfiniteScrollEventMissionListItem.Mission > missions;
	public GameObject beginnerIconPrefab;
	
	/// <summary>
	/// Category value passed to every SetItem call, from both Initialize and UpdateList.
	/// </summary>
	public int eventCategory = ( int )GameConfig.MissionCategory.Event;
	
	public UIManager um
	{
		get
		{
			return SingleObject< UIManager >.instance;
		}
	}
	
	/// <summary>
	/// Must run before UpdateList does useful work, since UpdateList indexes into missions built
	/// here. Rows are laid out by their position in missions, not by mission id. A UnityException
	/// thrown anywhere inside ends the call, and the rows built so far stay.
	/// </summary>
	public override void Initialize(ManagerPageBase _mpb, int _category, Dictionary< int, bool > _missionList, int _sortType)
	{
		try
		{
			mode = MissionListItem.MissionListViewMode.Main;
			
			mpb = _mpb;
			
			// Without a prefab the method returns before ResetListItems, so the old rows, missions
			// and max are left as they were.
			if (!listItemPrefab)
			{
				return;
			}
			
			//リストクリア
			ResetListItems();
			
			//max数更新
			max = _missionList.Count;
			missions = new List< InfiniteScrollEventMissionListItem.Mission >();
			int missionCount = 0;
			List< GameObject > instanceList = new List< GameObject >();
			// Collects jewel-limited missions whose unlock threshold the player already meets;
			// only these feed the unlock dialog below.
			List< InfiniteScrollEventMissionListItem.Mission > nextOpenJewelLimitedMissionList = new List< InfiniteScrollEventMissionListItem.Mission >();
			// Zero means the smallest locked id has not been computed yet; it is computed on the
			// first locked mission met.
			uint nextOpenMissionId = 0;
			// missionCount counts only the rows added, so listNo equals the index in missions.
			foreach (KeyValuePair< int, bool > missionInfo in SortByMissionList(_missionList, _sortType))
			{
				uint missionId = ( uint )missionInfo.Key;
				// Keys with no entry in ed.missionInfoList are skipped without using up a listNo.
				if (ed.missionInfoList.ContainsKey(missionId) == true)
				{
					if (GameConfig.TutorialMissionIds.Contains((int)missionId))
					{
						// 開放クエストが最初のチュートリアルのクエスト以降か判定
						// 1個目はチュートリアルクエスト
						int index = GameConfig.TutorialMissionIds.IndexOf((int)missionId);
						// The first tutorial mission (index 0) is always shown, and each later one
						// needs the tutorial mission just before it cleared. For ids [A, B, C], C
						// is shown only once B is clear.
						if (index > 0)
						{
							// 開放クエストはチュートリアルの最初と2個目の差分を求める
							int openMissionIndex = index - 1;
							// 開放クエストがクリアしているか判定
							if (GameConfig.TutorialMissionIds.Count - 1 < openMissionIndex ||
							!ed.IsMissionClear((uint)(GameConfig.TutorialMissionIds[openMissionIndex])))
							{
								continue;
							}
						}
					}
					ExternalData.LimitedMissionInfo limitedMissionInfo = ed.GetLimitedMission(missionId);
					//表示リスト生成
					InfiniteScrollEventMissionListItem.Mission setMission = new InfiniteScrollEventMissionListItem.Mission(missionCount, missionId, ed.GetMissionInfo(missionId), missionInfo.Value, limitedMissionInfo);
					// A nonzero openJewelLimitedTotalCount marks a mission that opens by the
					// player's jewel-limited total.
					bool isOpenMission = (setMission.missionInfo.openJewelLimitedTotalCount != 0);
					if (isOpenMission)
					{
						//プレイヤーのジュエル限定数が開放数を満たしているか判定
						uint gemLimitedId = ed.nm.startUpData.m_jewel_limited_mission_stage == null ? 0 : ed.nm.GetStageLimitedGemId((uint)ed.userInfo.selectMissionData.stage_id);
						uint gemLimitCount = ed.getPlayerGemLimitedTotalCount(gemLimitedId);
						if (setMission.missionInfo.openJewelLimitedTotalCount <= gemLimitCount)
						{
							//一時リストに保存
							nextOpenJewelLimitedMissionList.Add(setMission);
						}
						else
						{
							//未開放ミッションの最小IDを保存
							if (nextOpenMissionId <= 0)
							{
								// Scans the whole input map rather than the rows seen so far, so
								// the result doesn't depend on sort order. Example: locked ids 108
								// and 105 give 105.
								uint min = uint.MaxValue;
								foreach (KeyValuePair< int, bool > all in _missionList)
								{
									MissionInfo missionInfoAll = ed.GetMissionInfo((uint)all.Key);
									if (missionInfoAll.openJewelLimitedTotalCount > gemLimitCount)
									{
										min = ((min > (uint)all.Key) ? (uint)all.Key : min);
									}
								}
								nextOpenMissionId = min;
							}

							//最小IDより大きいものは非表示対象
							if (nextOpenMissionId < setMission.missionId)
							{
								// This decrement is overwritten when max is reset from
								// missions.Count after the loop.
								max--;
								continue;
							}
						}
					}
					// SetItem, missions and instanceList all advance with missionCount, so index i
					// means the same row in all three for the icon loops below.
					GameObject instance = SetItem(setMission, missionCount, eventCategory, isOpenMission);
					missions.Add(setMission);
					instanceList.Add(instance);
					missionCount++;
				}
			}

			// The dialog is only considered when the page was entered through the
			// Mission_Event_Mission transition and at least one jewel-limited mission is already
			// unlocked.
			if ((nextOpenJewelLimitedMissionList.Count > 0) && (ed.userInfo != null) && (ed.transitParamTo == TransitMode.Mission_Event_Mission))
			{
				// 新規開放分を表示する数
				int unlockCount = ed.userInfo.GetUnlockMissionCount((uint)ed.userInfo.selectMissionData.stage_id, nextOpenJewelLimitedMissionList.Count);
				// A negative result resets the stage's stored count and lists every unlocked
				// mission.
				if(unlockCount < 0)
				{
					ed.userInfo.ResetUnlockMissionCount((uint)ed.userInfo.selectMissionData.stage_id);
					unlockCount = nextOpenJewelLimitedMissionList.Count;
				}
				// Zero keeps the dialog closed.
				unlockCount = unlockCount >= 1 ? unlockCount : 0;
				if (unlockCount > 0)
				{
					//ダイアログOpen
					string missionMessage = string.Empty;
					string[] missionNames = new string[unlockCount];
					// Index i gets the title of unlocked mission i, so counting down doesn't
					// change the order. string.Join then puts one title per line into the
					// system_1205 message.
					for (int i = unlockCount - 1; i >= 0; i--)
					{
						missionNames[i] = ed.GetLanguageData(nextOpenJewelLimitedMissionList[i].missionInfo.langMissionTitleId);
					}
					missionMessage = string.Join("\n", missionNames);
					mpb.cm.pageManager.pageConfirmDialogWindow.Open(string.Empty, string.Format(ed.GetLanguageData("system_1205"), missionMessage), ed.GetLanguageData("common_name_372"), (closeDialog) =>
					{
						closeDialog();
					});
					//ミッション開放数を保存
					ed.userInfo.SetUnlockMissionCount((uint)ed.userInfo.selectMissionData.stage_id, nextOpenJewelLimitedMissionList.Count);
				}
			}

			// Recounts from the kept rows, so skipped tutorial missions and hidden locked missions
			// leave no empty space.
			max = missions.Count;
			offsetHeight = 50;
			SetItemSizeParameter(max);
		
			//初回挑戦者演出
			int autoScrollMinValue = 3;
			// Applies only to non-tutorial play, by a player below beginnerMaxPlayerRank, on a
			// stage that IsBeginnerSignScrollStageId doesn't report. AddBeginnerSignScrollStageId
			// is called before the scroll.
			if(!SingleObject<TutorialManager>.instance.isTutorialPlay
				&& ed.getPlayerRank < (uint)ed.beginnerSignCommonParameters.beginnerMaxPlayerRank
				&& !ed.userInfo.IsBeginnerSignScrollStageId()
			)
			{
				if(max > autoScrollMinValue)
				{
					ed.userInfo.AddBeginnerSignScrollStageId();
					// Scrolls to the last row, and the icons are created in the callback after the
					// scroll. Every branch makes one icon call per created row; only the timing
					// differs.
					SetAutoScroll(max - 1, () =>
					{
						for(int i = 0; i < instanceList.Count; i ++)
						{
							um.CreateMissionListBeginnerIcon(
																ed.userInfo.selectMissionData.stage_id
																, ed.getPlayerRank
																, instanceList[i]
																, ed.beginnerSignDataList
																, ed.beginnerSignCommonParameters
																, missions[i]
																, beginnerIconPrefab
															);
						}
					});
				}
				else
				{
					for(int i = 0; i < instanceList.Count; i ++)
					{
						um.CreateMissionListBeginnerIcon(
															ed.userInfo.selectMissionData.stage_id
															, ed.getPlayerRank
															, instanceList[i]
															, ed.beginnerSignDataList
															, ed.beginnerSignCommonParameters
															, missions[i]
															, beginnerIconPrefab
														);
					}
				}
			}
			else
			{
				for(int i = 0; i < instanceList.Count; i ++)
				{
					um.CreateMissionListBeginnerIcon(
														ed.userInfo.selectMissionData.stage_id
														, ed.getPlayerRank
														, instanceList[i]
														, ed.beginnerSignDataList
														, ed.beginnerSignCommonParameters
														, missions[i]
														, beginnerIconPrefab
													);
				}
			}
		}
		catch (UnityException e)
		{
			return;
		}
	}

	public override void Start()
	{
		base.Start();

		// Calls Start on each row already under table after the base setup, so the rows created in
		// Initialize get their MissionListItem started.
		InfiniteScrollEventMissionListItem[] items = table.GetComponentsInChildren< InfiniteScrollEventMissionListItem >();

		foreach (var item in items)
		{
			item.Start();
		}
	}
	
	public override void Update()
	{
		base.Update();

		//0個の時はスキップ
		if (max < 1)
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

		// Rows are only built when the scroll index changes, so a list that isn't moving costs one
		// GetIdPos per frame.
		if (beforeIdPos == pos)
			return;

		beforeIdPos = pos;

		InfiniteScrollEventMissionListItem[] items = table.GetComponentsInChildren< InfiniteScrollEventMissionListItem >();

		// The window size is the smaller of viewCount and the number of existing rows. Example:
		// viewCount 6 with 4 rows and pos 2 checks indexes 2 to 5.
		int count = (table.viewCount >= items.Length) ? items.Length : table.viewCount;
		for (int i = pos; i < pos + count; i++)
		{
			if (i < 0) continue;
			if (i > max - 1) continue;

			InfiniteScrollEventMissionListItem.Mission mission = missions[i];
			
			//すでに作られているかチェック
			bool isHit = false;
			// Scans all rows with no break; any row with a matching listNo counts as built.
			foreach (InfiniteScrollEventMissionListItem item in items)
			{
				// listNo equals i, since Initialize numbers only the rows it adds.
				if (item.listNo == mission.listNo)
				{
					isHit = true;
				}
			}
			
			//作られて居たらスキップ
			if (isHit)
			{
				continue;
			}
			// Rows built here are gated by IsClearBeforeOpenMission rather than the jewel
			// threshold that Initialize uses.
			bool isOpenMission = (mission.missionInfo.openJewelLimitedTotalCount != 0);
			if (isOpenMission && !IsClearBeforeOpenMission(mission.missionId))
			{
				// 非表示対象
				max--;
				continue;
			}
			// Placed at index i, which equals mission.listNo.
			SetItem(mission, i, eventCategory, isOpenMission);
		}

		base.UpdateList();
	}

	/// <summary>
	/// Returns the clear state of the last entry in the stage's missionList, in list order, whose
	/// id is below missionId, and false when there is none. Example: list [101, 102, 103] with
	/// missionId 103 gives the clear state of 102.
	/// </summary>
	private bool IsClearBeforeOpenMission(uint missionId)
	{
		// 前提条件のクリアチェックを行う
		bool isClear = false;
		StageData stageData = ed.GetCacheStageData(missionId);
		for (int i = 0; i < stageData.missionList.Count; i ++)
		{
			if (stageData.missionList[i] < missionId)
			{
				isClear = ed.IsMissionClear(stageData.missionList[i]);
			}
		}
		return isClear;
	}
	
	/// <summary>
	/// ib_ItemNo番目のアイテムを準備
	/// </summary>
	private GameObject SetItem(InfiniteScrollEventMissionListItem.Mission _mission ,int _listNo, int _category, bool _isOpenMission)
	{
		// Each call adds a new child. The callers first check that no row with this listNo exists.
		GameObject go = NGUITools.AddChild(table.gameObject, listItemPrefab);
		
		// Rows stack downward from y = -30. With cellHeight 140 and cellPadiding 10, listNo 2 sits
		// at -30 - 2 × 150 = -330.
		float yNum = -30 + (float)_listNo * -(cellHeight + cellPadiding);
		Vector3 cellPosition = new Vector3(0f ,yNum ,0f);
		
		go.transform.localPosition = cellPosition;
		go.name = _listNo.ToString();
		
		InfiniteScrollEventMissionListItem listItem = go.GetComponent< InfiniteScrollEventMissionListItem >();

		//プレハブがなかったら処理抜け。
		if (listItem == null || _mission == null)
		{
			// The destroyed object is still returned, and Initialize still adds it to instanceList
			// and adds the mission.
			DestroyObject(go);
			return go;
		}
		
		listItem.listNo = _listNo;
		listItem.mission = _mission;
		listItem.mParentTrans = table.transform;
		listItem.manager = this.gameObject;
		listItem.scrollList = this;
		
		//アイテムのアップデート(やっとく)
		listItem.UpdateTableItem();

		// The mode is applied before SetData fills in the row.
		listItem.SetMainMode(mode);

		// Passes the new flag, the stored clear state, the selected stage ids and the limited
		// info. _isOpenMission makes the row apply its jewel-unlock state as well.
		listItem.SetData(ed.userInfo.IsNewMission(_mission.missionId), _mission.clear, (uint)ed.userInfo.selectMissionData.stage_id, (uint)ed.userInfo.selectMissionData.stage_public_id, _mission.missionId, _mission.missionInfo, _isOpenMission, _mission.limitedMissionInfo);

		return go;
	}
	
	/// モードを切り替える
	public override void ModeChange(MissionListItem.MissionListViewMode _mode)
	{
		// Only existing rows are switched. Rows created later get the new mode from SetItem
		// through the mode field set below.
		InfiniteScrollEventMissionListItem[] items = table.GetComponentsInChildren< InfiniteScrollEventMissionListItem >();
		
		foreach (InfiniteScrollEventMissionListItem item in items)
		{
			item.ModeChange(_mode);
		}
		
		mode = _mode;
	}
}
