/*
 * One bonus row that pairs a hit count with three gem amounts.
 */
using System;

[Serializable]
public class HitCountBonusData
{
	public int hit_count;

	public int nor_gem;

	public int rare_gem;

	public int sp_gem;

	/// <summary>
	/// Defaults to a hit count of 1 and no gems.
	/// </summary>
	public HitCountBonusData()
	{
		this.hit_count = 1;
		this.nor_gem = 0;
		this.rare_gem = 0;
		this.sp_gem = 0;
	}

	public HitCountBonusData Clone()
	{
		HitCountBonusData hitCountBonusData = (HitCountBonusData)base.MemberwiseClone();
		return hitCountBonusData;
	}
}
