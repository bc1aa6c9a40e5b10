// Folders the game keeps its downloaded files in.
public static class FileUtility
{
	public static class AssetBundle
	{
		// Downloaded asset bundles, banners and data files live under the app's data folder.
		public static string CachePath()
		{
			string path = UnityEngine.Application.persistentDataPath + "/AssetBundle";
			System.IO.Directory.CreateDirectory(path);
			return path;
		}
	}
}
