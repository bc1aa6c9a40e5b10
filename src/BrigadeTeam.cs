/// <summary>
/// Holds a zero-based tower team index; teamNo is the one-based number.
/// </summary>
public class BrigadeTeam
{
	public int teamIndex;

	public bool isChangePosition;

	public int teamNo => teamIndex + 1;

	public BrigadeTeam()
	{
	}

	public BrigadeTeam(int _teamIndex)
	{
		teamIndex = _teamIndex;
		isChangePosition = true;
	}
}
