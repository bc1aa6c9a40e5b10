using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The arena's floor rewards: one row per floor, lowest first, with the points that reach it (the
/// end of the floor below); the floors the player has reached are marked.
/// </summary>
public class InfiniteScrollRewardFloorList : InfiniteScrollDataList<InfiniteScrollArenaRewardListItem, InfiniteScrollArenaRewardListItem.Reward>
{
	public void Initialize(Dictionary<int, ArenaFloorReward> _rewards, Dictionary<int, int> _points, uint _playerFloor)
	{
		List<InfiniteScrollArenaRewardListItem.Reward> rows = new List<InfiniteScrollArenaRewardListItem.Reward>();
		foreach (KeyValuePair<int, ArenaFloorReward> floor in _rewards.OrderBy(kv => kv.Key))
		{
			int point;
			string pointText = _points != null && _points.TryGetValue(floor.Key - 1, out point) ? point + ed.GetLanguageData(LanguageConfig.RewardFloorItem.PT) : string.Empty;
			rows.Add(new InfiniteScrollArenaRewardListItem.Reward(floor.Key + "F", pointText, floor.Value, floor.Key <= (int)_playerFloor));
		}
		SetDatas(rows);
	}

	protected override void SetItem(InfiniteScrollArenaRewardListItem item, InfiniteScrollArenaRewardListItem.Reward data)
	{
		item.SetData(data);
	}
}
