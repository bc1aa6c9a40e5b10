using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of the arena reward lists (floor rewards, ranking rewards): what the row is for (a floor
/// or a ranking range), the points it needs, one line per reward, and whether the player has
/// reached it.
/// </summary>
public class InfiniteScrollArenaRewardListItem : InfiniteScrollDataListItem
{
	[Serializable]
	public class Reward
	{
		public string title;
		public string point;
		public ArenaFloorReward reward;
		public bool isAchieved;

		public Reward(string _title, string _point, ArenaFloorReward _reward, bool _isAchieved)
		{
			title = _title;
			point = _point;
			reward = _reward;
			isAchieved = _isAchieved;
		}
	}

	public UILabel titleLabel;
	public UILabel pointLabel;
	public UILabel rewardLabel;
	public GameObject achievedMark;

	public void SetData(Reward _data)
	{
		titleLabel.text = _data.title;
		pointLabel.gameObject.SetActive(!string.IsNullOrEmpty(_data.point));
		pointLabel.text = _data.point;
		rewardLabel.text = string.Join("\n", GetRewardLines(_data.reward).ToArray());
		achievedMark.SetActive(_data.isAchieved);
	}

	private List<string> GetRewardLines(ArenaFloorReward _reward)
	{
		List<string> lines = new List<string>();
		foreach (RewardCommon.Unit unit in _reward.units)
		{
			if (unit != null && unit.unitId > 0u)
			{
				AddLine(lines, GameConfig.PresentItemType.Chara, unit.unitId, Math.Max(1, unit.unitNum));
			}
		}
		AddLine(lines, GameConfig.PresentItemType.GashaTicket, _reward.g_ticket_id, _reward.g_ticket_num);
		AddLine(lines, GameConfig.PresentItemType.LotteryTicket, _reward.lottery_id, _reward.lottery_num);
		AddLine(lines, GameConfig.PresentItemType.Gem_Limited, _reward.gem_limited_id, _reward.gem_limited_num);
		AddLine(lines, GameConfig.PresentItemType.Jewel, 0u, _reward.jewel);
		AddLine(lines, GameConfig.PresentItemType.Gem_Special, 0u, _reward.gemSpecial);
		AddLine(lines, GameConfig.PresentItemType.Gem_Rare, 0u, _reward.gemRare);
		AddLine(lines, GameConfig.PresentItemType.Gem, 0u, _reward.gemNormal);
		AddLine(lines, GameConfig.PresentItemType.Coin, 0u, _reward.coin);
		AddLine(lines, GameConfig.PresentItemType.FriendPoint, 0u, _reward.fp);
		return lines;
	}

	// "<name> ×<num>", for a reward given at all.
	private void AddLine(List<string> _lines, GameConfig.PresentItemType _type, uint _id, long _num)
	{
		if (_num <= 0)
		{
			return;
		}
		_lines.Add(ed.GetItemCountText((uint)_type, _id, _num));
	}
}
