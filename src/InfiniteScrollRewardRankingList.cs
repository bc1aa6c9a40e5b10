using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The arena's ranking rewards: one row per ranking range (the global server's ranges where it
/// uses them), best range first; the range holding the player's current ranking is marked.
/// </summary>
public class InfiniteScrollRewardRankingList : InfiniteScrollDataList<InfiniteScrollArenaRewardListItem, InfiniteScrollArenaRewardListItem.Reward>
{
	public void Initialize(Dictionary<int, ArenaRankingReward> _rewards)
	{
		bool isGlobal = ed.playerParamInfo.usePvPGlobalRankingReward;
		int ranking = ed.getPvPRanking;
		string place = ed.GetLanguageData(LanguageConfig.RankingGeneralItem.Place);
		List<InfiniteScrollArenaRewardListItem.Reward> rows = new List<InfiniteScrollArenaRewardListItem.Reward>();
		foreach (ArenaRankingReward reward in _rewards.OrderBy(kv => kv.Key).Select(kv => kv.Value))
		{
			long start = reward.GetRankingStart(isGlobal);
			long end = reward.GetRankingEnd(isGlobal);
			string title = start == end ? string.Format(place, start) : string.Format(place, start + "-" + end);
			rows.Add(new InfiniteScrollArenaRewardListItem.Reward(title, string.Empty, reward, ranking >= 1 && start <= ranking && ranking <= end));
		}
		SetDatas(rows);
	}

	protected override void SetItem(InfiniteScrollArenaRewardListItem item, InfiniteScrollArenaRewardListItem.Reward data)
	{
		item.SetData(data);
	}
}
