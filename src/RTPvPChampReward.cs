/*
 * A serializable reward record: isSetParam and HasUnit scan its amounts and units, and Clone
 * copies it with its own units.
 */
using System;

// What a league rank, title or ranking range gives.
[Serializable]
public class RTPvPChampReward
{
	public string name = string.Empty;
	public int jewel;
	public int coin;
	public int fp;
	public int gemNormal;
	public int gemRare;
	public int gemSpecial;
	public uint g_ticket_id;
	public uint g_ticket_num;
	public uint lottery_id;
	public uint lottery_num;
	public RewardCommon.Unit[] units = new RewardCommon.Unit[0];

	// True when the reward gives anything at all.
	public bool isSetParam()
	{
		// An id without a count, such as a g_ticket_id with g_ticket_num 0, does not make the
		// reward count here.
		return jewel > 0 || coin > 0 || fp > 0 || gemNormal > 0 || gemRare > 0 || gemSpecial > 0 || g_ticket_num > 0 || lottery_num > 0
			|| Array.Exists(units, u => u != null && u.unitId > 0);
	}

	public bool HasUnit(uint unitId)
	{
		return Array.Exists(units, u => u != null && u.unitId == unitId);
	}

	public RTPvPChampReward Clone()
	{
		RTPvPChampReward clone = (RTPvPChampReward)MemberwiseClone();
		// MemberwiseClone shares the units array, so the copy gets a new array of cloned units.
		clone.units = Array.ConvertAll(units, u => u.Clone());
		return clone;
	}
}
