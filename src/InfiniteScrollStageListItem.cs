/*
 * A stage list row shows one Stage entry and its open period. SetDataStageListItem fills the
 * banner, labels and marks. OnClickSelectStage hands the stage to the UI manager with a callback
 * that moves the scene to the mission mode of the stage's category.
 */
using System;
using UnityEngine;

/// <summary>
/// A row of the stage list: banner, stage number and name, cleared and new marks and the time left
/// in its open period; a tap selects the stage and opens its missions.
/// </summary>
public class InfiniteScrollStageListItem : InfiniteScrollItemBase
{
	[Serializable]
	public class Stage
	{
		public int listNo;
		public int stageNo;
		public uint sortNo;
		public StageData stageData;
		public bool clear;
		public bool isNew;

		public Stage(int _listNo, int _stageNo, uint _sortNo, StageData _stageData, bool _clear, bool _isNew)
		{
			listNo = _listNo;
			stageNo = _stageNo;
			sortNo = _sortNo;
			stageData = _stageData;
			clear = _clear;
			isNew = _isNew;
		}

		/// <summary>
		/// Orders by sortNo, with ties broken by stage id. For example, two stages with sortNo 3
		/// and ids 12 and 10 put id 10 first.
		/// </summary>
		public static int CompareSortNo(Stage a, Stage b)
		{
			int ret = a.sortNo.CompareTo(b.sortNo);
			return ret != 0 ? ret : a.stageData.id.CompareTo(b.stageData.id);
		}

		/// <summary>
		/// Swaps the arguments, so the same tie rule runs in reverse.
		/// </summary>
		public static int CompareSortNoDesc(Stage a, Stage b)
		{
			return CompareSortNo(b, a);
		}
	}

	public StageBannerLoader bannerLoader;
	public UILabel stageNoLabel;
	public UILabel stageNameLabel;
	public UILabel remainTimeLabel;
	public GameObject clearMark;
	public GameObject newMark;

	[NonSerialized]
	public InfiniteScrollStageList scrollList;
	[NonSerialized]
	public Stage stage;

	public void SetDataStageListItem(Stage _stage, Net.StageOpenData _openInfo)
	{
		stage = _stage;
		StageData data = _stage.stageData;
		bannerLoader.LoadIconTexture((GameConfig.StageCategory)data.category, data.imageId);
		stageNoLabel.text = ed.GetLanguageData("STAGE") + data.publicID;
		stageNameLabel.text = ed.GetLanguageData(data.langStageNameId);
		clearMark.SetActive(_stage.clear);
		// A cleared stage never shows the new mark, even when isNew is set.
		newMark.SetActive(_stage.isNew && !_stage.clear);
		// The remaining time is hidden when there is no open info or when the end date counts as
		// forever.
		bool hasEnd = _openInfo != null && !ed.IsForeverTime(_openInfo.ed_date);
		remainTimeLabel.gameObject.SetActive(hasEnd);
		if (hasEnd)
		{
			remainTimeLabel.text = ed.GetRemainTimeText(_openInfo.ed_date);
		}
	}

	public void OnClickSelectStage()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		TransitMode next = MissionPageManager.GetMissionMode((GameConfig.StageCategory)stage.stageData.category);
		// The transit to the mission mode waits in the callback given here.
		um.SetSelectStageData(stage.listNo, stage.stageData, () =>
		{
			scrollList.mpb.sm.TransitTo(next);
		});
	}
}
