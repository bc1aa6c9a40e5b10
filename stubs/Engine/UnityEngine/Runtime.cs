// Stand-in for Unity's Time, Application, Debug, LogType, Resources and ScriptableObject (UnityEngine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// A fixed step of 1/30 s a frame, for game time and "real" time alike, so runs repeat exactly.
	public static class Time
	{
		const float FrameStep = 1f / 30f;
		static double scaled, unscaled;

		internal static double now { get { return scaled; } }
		public static float deltaTime { get { return FrameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float time { get { return (float)scaled; } }
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Step()
		{
			frameCount++;
			scaled += FrameStep * timeScale;
			unscaled += FrameStep;
		}

		internal static void Reset()
		{
			frameCount = 0;
			scaled = unscaled = 0;
			timeScale = 1f;
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string lastRoot;
		static readonly Dictionary<string, string> dirs = new Dictionary<string, string>();
		internal static LogCallback logCallback;

		// Data folders under a temporary folder, or under $GAME_DATA_DIR when set (tests give each run a fresh one).
		static string Dir(string sub)
		{
			string root = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "game-standin");
			if (root != lastRoot)
			{
				dirs.Clear();
				lastRoot = root;
			}
			string d;
			if (!dirs.TryGetValue(sub, out d))
			{
				d = Path.Combine(root, sub);
				Directory.CreateDirectory(d);
				dirs[sub] = d;
			}
			return d;
		}

		public static string persistentDataPath { get { return Dir("persistent"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string dataPath { get { return Dir("data"); } }
		public static string streamingAssetsPath { get { return Dir("data/StreamingAssets"); } }
		/// <summary>
		/// Fixed at true in this stub; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		// The app's version as the build settings give it.
		public static string version { get { return "1.0.0"; } }
		/// <summary>
		/// Starts at 30 here and never changes the frame step Time uses, while Unity starts it at
		/// -1 and uses it to pace frames.
		/// </summary>
		public static int targetFrameRate { get; set; } = 30;

		/// <summary>
		/// Only logs the URL here; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		static void Write(LogType type, string text, string stackTrace)
		{
			EngineHost.Log?.Invoke(type == LogType.Log ? text : type + ": " + text);
			Application.logCallback?.Invoke(text, stackTrace, type);
		}

		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", ""); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", ""); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString(), exception.StackTrace ?? ""); }
	}

	// Resources hands out blank assets named after the path (the stand-in has no asset files): a GameObject is a
	// placeholder prefab, outside the scene, whose clones add the components that callers ask them for; the host
	// may dress it (EngineHost.RegisterPrefab).
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
			string key = t.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			string name = Path.GetFileName(path);
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = GameObject.Asset(name);
				o = t == typeof(GameObject) ? (Object)g : t == typeof(Transform) ? g.transform : Placeholders.Addable(t) ? g.AddComponentInternal(t, true, 0) : null;
				EngineHost.DressPrefab(path, g);
			}
			else
			{
				o = Placeholders.Asset(t, name, 0);
			}
			cache[key] = o;
			return o;
		}

		/// <summary>
		/// Does nothing in this stub, while Unity frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		internal static void Clear() { cache.Clear(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Create(typeof(T), "", EngineHost.FillPlaceholders, 0); }

		public static ScriptableObject CreateInstance(Type type) { return Create(type, "", EngineHost.FillPlaceholders, 0); }

		internal static ScriptableObject Create(Type type, string name, bool fill, int depth)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = name;
			if (fill) Placeholders.Fill(so, null, depth);
			EngineHost.Messages m = EngineHost.MessagesOf(type);
			EngineHost.Call(so, m.awake, null);
			EngineHost.Call(so, m.onEnable, null);
			return so;
		}
	}
}
