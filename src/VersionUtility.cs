/// <summary>
/// Dotted version comparison.
/// </summary>
public static class VersionUtility
{
	// True when version is at least required, comparing the first parts numbers ("1.2.3" vs
	// "1.10.0"); an empty requirement always passes.
	public static bool CompareTo(string required, string version, int parts)
	{
		if (string.IsNullOrEmpty(required))
		{
			return true;
		}
		string[] a = required.Split('.');
		string[] b = (version ?? string.Empty).Split('.');
		for (int i = 0; i < parts; i++)
		{
			int need = 0;
			int have = 0;
			if (i < a.Length)
			{
				int.TryParse(a[i], out need);
			}
			if (i < b.Length)
			{
				int.TryParse(b[i], out have);
			}
			if (have != need)
			{
				return have > need;
			}
		}
		return true;
	}
}
