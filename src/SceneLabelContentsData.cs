using System.Collections.Generic;

// The screen headers by transit mode (master/scenelabelcontents.json). A mode with no entry has
// no data (null): the header stays as the page it was opened from left it.
public class SceneLabelContentsData
{
	static readonly Dictionary<string, SceneLabelContentsAsset> table = new Dictionary<string, SceneLabelContentsAsset>();

	public static void Set(List<SceneLabelContentsAsset> list)
	{
		table.Clear();
		foreach (SceneLabelContentsAsset data in list)
		{
			table[data.transitMode] = data;
		}
	}

	public SceneLabelContentsAsset GetData(TransitMode mode)
	{
		SceneLabelContentsAsset data;
		return table.TryGetValue(mode.ToString(), out data) ? data : null;
	}
}
