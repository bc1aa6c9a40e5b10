using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UserCaching
{
	// The local store of downloaded asset bundles: one file per bundle under the cache folder.
	public class AssetBundleCaching : SingleObject<AssetBundleCaching>
	{
		public enum ErrorCode
		{
			None,
			NoSpace,
		}

		// Why the last write to the store failed (NoSpace: the device is full).
		public static ErrorCode errorCode = ErrorCode.None;

		// Bytes the store needs for the bundles still to download; the stand-in downloads on
		// demand and keeps nothing ahead, so nothing more is needed.
		public int GetInstallSize()
		{
			return 0;
		}

		// The store is a plain folder, ready as soon as the game runs.
		public static bool isReady
		{
			get { return true; }
		}

		static string InAppGamePath(string fileName)
		{
			return FileUtility.AssetBundle.CachePath() + "/inappgame/" + fileName;
		}

		// Keeps the data of the in-app game's bundle; the hash and CRC go in a side file so a later
		// check can tell whether the copy is current.
		public static void SaveInAppGameDataToCache(string fileName, Hash128 hash, uint crc, byte[] bytes)
		{
			string path = InAppGamePath(fileName);
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, bytes ?? new byte[0]);
				File.WriteAllText(path + ".crc", hash.ToString() + "\n" + crc);
				errorCode = ErrorCode.None;
			}
			catch (IOException)
			{
				errorCode = ErrorCode.NoSpace;
			}
		}
	}

	// One cached bundle: its URL with the hash and CRC it was stored with.
	[System.Serializable]
	public class AssetBundleCache
	{
		public string URL;
		public string hash;
		public uint CRC;
	}

	// The CRC list (assetbundlelist_param.json): the version of the set and its bundles.
	[System.Serializable]
	public class AssetBundleCaches
	{
		public int bundleVersion;
		public List<AssetBundleCache> assetBundleCache = new List<AssetBundleCache>();
	}
}
