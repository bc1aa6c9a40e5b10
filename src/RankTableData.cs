using System;

// One row of the rank table: what a player rank gives (stamina, list sizes) and the experience it needs.
[Serializable]
public class RankTableData
{
	public int rank;
	public uint stamina;
	public uint exp;
}
