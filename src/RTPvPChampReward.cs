using System;

// What a league rank, title or ranking range gives.
[Serializable]
public class RTPvPChampReward
{
	public string name = string.Empty;
	public uint jewel;
	public uint coin;
	public uint fp;
	public uint gemNormal;
	public uint gemRare;
	public uint gemSpecial;
	public uint g;
	public uint lottery;
	public uint frame;
	public RewardCommon.Unit[] units = new RewardCommon.Unit[0];

	// True when the reward gives anything at all.
	public bool isSetParam()
	{
		return jewel > 0 || coin > 0 || fp > 0 || gemNormal > 0 || gemRare > 0 || gemSpecial > 0 || g > 0 || lottery > 0 || frame > 0 || units.Length > 0;
	}

	public RTPvPChampReward Clone()
	{
		RTPvPChampReward clone = (RTPvPChampReward)MemberwiseClone();
		clone.units = Array.ConvertAll(units, u => u.Clone());
		return clone;
	}
}
