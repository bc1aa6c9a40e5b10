// One entry of the asset bundle list the server sends (nm.asset_bundle_list): where a bundle lies on
// the download host and which asset it holds.
[System.Serializable]
public class AssetBundleAssetData
{
	public string asset_path;
	public string asset_name;
	public string hash;
	public int version;
	public uint crc;
	public long utc;
	public long size;

	public AssetBundleAssetData()
	{
	}

	public AssetBundleAssetData(string asset_path, string asset_name, string hash, int version, uint crc, long utc, long size)
	{
		this.asset_path = asset_path;
		this.asset_name = asset_name;
		this.hash = hash;
		this.version = version;
		this.crc = crc;
		this.utc = utc;
		this.size = size;
	}
}
