using System;

namespace AssetBundleResource
{
	// Receives a loaded asset; the receiver calls finished once it has taken the data in.
	public delegate void LoadCallback(ExternalData external, UnityEngine.Object asset, Action finished, AssetBundleAssetData assetData);

	// One bundle to load and what to do with its asset.
	public class LoadParam
	{
		public AssetBundleAssetData data;
		public LoadCallback callback;

		public LoadParam(AssetBundleAssetData data, LoadCallback callback)
		{
			this.data = data;
			this.callback = callback;
		}
	}
}
