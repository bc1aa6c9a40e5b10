using UnityEngine;

/// <summary>
/// A row of the limited coin window: the coin, how many the player holds, until when, and the stage that drops it.
/// </summary>
public class InfiniteScrollLimitedNekobaaListItem : InfiniteScrollDataListItem
{
	public UILabel nameLabel;
	public UILabel numLabel;
	public UILabel limitLabel;
	public UILabel stageLabel;

	public void SetData(Net.JewelLimitedMasterData gem)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		nameLabel.text = gem.name;
		numLabel.text = ed.getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Limited, gem.jewel_limited_id).ToString();
		limitLabel.text = ed.GetRemainTimeText(gem.expire_date);
		// The coin drops in the mission named by mission_stage_id.
		MissionInfo mission = gem.mission_stage_id > 0 ? ed.GetMissionInfo(gem.mission_stage_id) : null;
		stageLabel.text = mission != null ? ed.GetLanguageData(mission.langMissionTitleId) : string.Empty;
	}
}
