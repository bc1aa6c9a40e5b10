using System;
using UnityEngine;

/// <summary>
/// Device-level settings: the virtual screen the layouts are made for, the ROM region and the
/// device's unique hash.
/// </summary>
public static class SystemConfig
{
	public const float virtualScreenWidth = 1136f;
	public const float virtualScreenHeight = 640f;

	// The Japanese release (language and store rules differ).
	public static bool isJapanRom = false;

	// A hash that identifies this install; made once and kept in PlayerPrefs.
	public static string getUniqueHashData
	{
		get
		{
			const string key = "UniqueHash";
			string hash = PlayerPrefs.GetString(key, string.Empty);
			if (string.IsNullOrEmpty(hash))
			{
				hash = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(key, hash);
				PlayerPrefs.Save();
			}
			return hash;
		}
	}
}
