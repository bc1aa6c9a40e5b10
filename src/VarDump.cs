/// <summary>
/// Static helper whose Dump takes any object and returns without acting.
/// </summary>
internal static class VarDump
{
	public static void Dump(object obj)
	{
	}
}
