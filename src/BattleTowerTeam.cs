// One of the three teams of a trial (tower) battle: its number (1..3) and label.
public class BattleTowerTeam
{
	public readonly uint teamNo;

	public BattleTowerTeam(int index)
	{
		teamNo = (uint)(index + 1);
	}

	public string label { get { return "TEAM " + teamNo; } }
}
