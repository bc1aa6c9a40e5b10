using UnityEngine;

/// <summary>
/// The app's version ("1.2.3"), from the bundled "version" text asset, else (none, or blank) Application.version.
/// </summary>
public class VersionInfo
{
	public string Version;

	public static VersionInfo Load()
	{
		TextAsset asset = Resources.Load<TextAsset>("version");
		VersionInfo info = new VersionInfo();
		info.Version = asset != null && asset.text.Trim().Length != 0 ? asset.text.Trim() : Application.version;
		return info;
	}
}
