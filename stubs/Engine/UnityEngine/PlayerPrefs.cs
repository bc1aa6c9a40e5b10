// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
		}

		static Store store;
		static string file;
		static bool dirty;

		// Reloaded when the data folder changes (each test may set its own).
		static Store S
		{
			get
			{
				// Prefs live in one file per data folder, so a different GAME_DATA_DIR gives a
				// different set, while Unity keys them by company and product name.
				string f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (f != file)
				{
					Flush();
					file = f;
					store = File.Exists(f) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(f)) ?? new Store() : new Store();
				}
				return store;
			}
		}

		// Written at the end of each frame when something changed.
		internal static void Flush()
		{
			if (!dirty || file == null) return;
			dirty = false;
			File.WriteAllText(file, JsonConvert.SerializeObject(store));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return S.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return S.floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			DeleteKey(key);
			S.floats[key] = value;
		}

		public static void Save()
		{
			Flush();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return S.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			DeleteKey(key);
			S.ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			S.strings[key] = value ?? "";
		}

		public static bool HasKey(string key)
		{
			Store s = S;
			return s.ints.ContainsKey(key) || s.strings.ContainsKey(key) || s.floats.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Store s = S;
			s.ints.Remove(key);
			s.strings.Remove(key);
			s.floats.Remove(key);
			dirty = true;
		}

		public static void DeleteAll()
		{
			store = S;
			store.ints.Clear();
			store.strings.Clear();
			store.floats.Clear();
			dirty = true;
		}
	}
}
