/*
 * Holds the amounts of one achievement reward. Has answers, per present item type, whether the
 * reward includes that item: units and tickets are matched by id, and each other listed type only
 * checks that its amount is above zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// What an achievement gives.
[Serializable]
public class ShinobiAchievementsReward
{
	public int jewel;
	public int coin;
	public int fp;
	public int gemNormal;
	public int gemRare;
	public int gemSpecial;
	public uint g_ticket_id;
	public uint g_ticket_num;
	public RewardCommon.Unit[] units = new RewardCommon.Unit[0];

	// True when the reward gives that item (a unit or ticket by its id).
	public bool Has(GameConfig.PresentItemType type, uint id)
	{
		switch (type)
		{
			// Null entries in units are skipped, so they never throw or match.
			case GameConfig.PresentItemType.Charactor: return Array.Exists(units, u => u != null && u.unitId == id);
			// A matching ticket id with a count of 0 still gives false.
			case GameConfig.PresentItemType.GashaTicket: return g_ticket_num > 0 && g_ticket_id == id;
			case GameConfig.PresentItemType.Jewel: return jewel > 0;
			case GameConfig.PresentItemType.Coin: return coin > 0;
			case GameConfig.PresentItemType.FriendPoint: return fp > 0;
			case GameConfig.PresentItemType.Gem: return gemNormal > 0;
			case GameConfig.PresentItemType.Gem_Rare: return gemRare > 0;
			case GameConfig.PresentItemType.Gem_Special: return gemSpecial > 0;
		}
		// Types missing from the switch give false.
		return false;
	}
}
