namespace GameBattle.Script
{
	// The conditions under which a skill script's effects apply (the battle of this build scripts
	// none; it is named by the battle files).
	public static class Terms
	{
	}
}
