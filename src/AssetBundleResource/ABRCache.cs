using System;
using System.Collections.Generic;
using System.IO;

namespace AssetBundleResource
{
	// Checks which bundles already have a current copy in the local cache. Cache starts a check
	// (the result callback tells whether there is anything to check); Update is polled until true.
	public class ABRCache
	{
		readonly List<AssetBundleAssetData> pending = new List<AssetBundleAssetData>();
		public readonly List<AssetBundleAssetData> cached = new List<AssetBundleAssetData>();

		public void Cache(List<AssetBundleAssetData> list, Action<bool> result)
		{
			pending.Clear();
			pending.AddRange(list);
			cached.Clear();
			if (result != null)
			{
				result(pending.Count > 0);
			}
		}

		public bool Update()
		{
			if (pending.Count > 0)
			{
				AssetBundleAssetData data = pending[0];
				pending.RemoveAt(0);
				string crcFile = FileUtility.AssetBundle.CachePath() + "/" + data.asset_path + ".crc";
				if (File.Exists(crcFile) && File.ReadAllText(crcFile).EndsWith("\n" + data.crc))
				{
					cached.Add(data);
				}
			}
			return pending.Count == 0;
		}
	}
}
