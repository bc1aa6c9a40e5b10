// The beginner sign's assets: the mark shown on stages and players for beginners is created under
// this name, so that it can be found and removed again.
public static class BeginnerSignAsset
{
	const string BeginnerMarkPrefabName = "BeginnerMark";

	public static string GetBeginnerMarkPrefabName()
	{
		return BeginnerMarkPrefabName;
	}
}
