// Stand-in for Unity's AssetBundle (UnityEngine): a bundle made from bytes holds one TextAsset with those bytes,
// named after the bundle; assets of other types load as Resources.Load gives them (blank ones).
using System;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		TextAsset textAsset;

		internal static string NameOf(string path)
		{
			string file = path ?? "";
			int q = file.IndexOfAny(new[] { '?', '#' });
			if (q >= 0) file = file.Substring(0, q);
			return Path.GetFileNameWithoutExtension(file);
		}

		internal static AssetBundle FromBytes(string name, byte[] bytes)
		{
			AssetBundle b = new AssetBundle { name = name };
			b.textAsset = new TextAsset(bytes ?? new byte[0]) { name = name };
			return b;
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return binary == null ? null : FromBytes("bundle", binary);
		}

		public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
		{
			return LoadFromMemory(binary);
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? FromBytes(NameOf(path), File.ReadAllBytes(path)) : null;
		}

		public static AssetBundle LoadFromFile(string path, uint crc)
		{
			return LoadFromFile(path);
		}

		public Object LoadAsset(string name, Type type)
		{
			return type.IsAssignableFrom(typeof(TextAsset)) ? textAsset : Resources.Load(name, type);
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(LoadAsset(name, typeof(T)));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest(LoadAsset(name, type));
		}

		public Object[] LoadAllAssets()
		{
			return new Object[] { textAsset };
		}

		public string[] GetAllAssetNames()
		{
			return new[] { textAsset.name };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	// Done at once: the asset is loaded when the request is made.
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; private set; }

		public AssetBundleRequest(Object asset)
		{
			this.asset = asset;
			done = true;
		}
	}
}
