using System;
using System.Collections.Generic;
using UnityEngine;

// The rewards block of an achievement description page: one label row per reward in the grid, and
// the rewards as the confirmation dialog shows them after taking them.
public class AchievementsDescriptionRewards : MonoBehaviour
{
	// A reward taken: a unit, or an item (itemType 8 is a gasha ticket with its id in seqId,
	// others are GameConfig.PresentItemType values).
	[Serializable]
	public class ReceiveRewards
	{
		public uint itemType;
		public uint seqId;
		public uint num;
		public RewardCommon.Unit unit;
	}

	public const uint GashaTicketItemType = 8;

	public UIGrid rewardGrid;
	public GameObject rewardLabelPrefab;
	[NonSerialized]
	public UILabel[] rewardLabels = new UILabel[0];
	[NonSerialized]
	public List<ReceiveRewards> receiveRewards = new List<ReceiveRewards>();

	ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	// Lists the reward's parts and returns how many rows they take.
	public int SetRewardItem(ShinobiAchievementsReward reward)
	{
		foreach (UILabel label in rewardLabels)
		{
			if (label != null)
			{
				label.transform.parent = null;
				Destroy(label.gameObject);
			}
		}
		receiveRewards = new List<ReceiveRewards>();
		List<string> texts = new List<string>();
		foreach (RewardCommon.Unit unit in reward.units)
		{
			if (unit != null && unit.unitId != 0)
			{
				receiveRewards.Add(new ReceiveRewards { itemType = (uint)GameConfig.PresentItemType.Charactor, seqId = unit.unitId, num = (uint)unit.unitNum, unit = unit });
				texts.Add(ed.GetUnitNameLanguageData(unit.unitId) + " ×" + unit.unitNum);
			}
		}
		if (reward.g_ticket_num > 0)
		{
			receiveRewards.Add(new ReceiveRewards { itemType = GashaTicketItemType, seqId = reward.g_ticket_id, num = reward.g_ticket_num });
			texts.Add(ed.GetGashaTicketName(reward.g_ticket_id) + " ×" + reward.g_ticket_num);
		}
		AddItem(texts, GameConfig.PresentItemType.Jewel, reward.jewel);
		AddItem(texts, GameConfig.PresentItemType.Gem_Special, reward.gemSpecial);
		AddItem(texts, GameConfig.PresentItemType.Gem_Rare, reward.gemRare);
		AddItem(texts, GameConfig.PresentItemType.Gem, reward.gemNormal);
		AddItem(texts, GameConfig.PresentItemType.Coin, reward.coin);
		AddItem(texts, GameConfig.PresentItemType.FriendPoint, reward.fp);

		rewardLabels = new UILabel[texts.Count];
		for (int i = 0; i < texts.Count; i++)
		{
			rewardLabels[i] = ResourceManager.CreateObject<UILabel>(rewardLabelPrefab, rewardGrid.transform);
			rewardLabels[i].text = texts[i];
		}
		rewardGrid.Reposition();
		return texts.Count;
	}

	void AddItem(List<string> texts, GameConfig.PresentItemType type, int num)
	{
		if (num > 0)
		{
			receiveRewards.Add(new ReceiveRewards { itemType = (uint)type, num = (uint)num });
			texts.Add(ed.GetItemLanguage((uint)type, 0) + " ×" + num);
		}
	}
}
