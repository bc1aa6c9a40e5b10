// Does Unity's part for the Player and the tests: starts the server stand-in, loads scenes, runs frames, clicks handlers.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PlayerHost
{
	public static int serverPort;

	// Starts the server stand-in on a free port (or GAME_SERVER_PORT), registers the scenes and loads SceneBoot.
	public static void Boot(string firstScene = "SceneBoot")
	{
		EngineHost.Reset();
		string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		serverPort = GameServer.Start(string.IsNullOrEmpty(env) ? 0 : int.Parse(env));
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", serverPort.ToString());
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
		EngineHost.Frame();
	}

	public static void Shutdown()
	{
		GameServer.Stop();
	}

	// Runs one typed command: frames N, click Type.Method [arg], scene Name, dump.
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return null;
		}
		switch (words[0])
		{
		case "frames":
			EngineHost.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
			return null;
		case "scene":
			LoadScene(words[1]);
			EngineHost.Frame();
			return null;
		case "dump":
			return EngineHost.Dump();
		case "click":
			Click(words[1], words.Length > 2 ? words[2] : null);
			EngineHost.Frame();
			return null;
		}
		return "unknown command: " + words[0];
	}

	// Once the game runs, a scene opens as the game opens it (its SceneManager: the scene before hides, its first
	// page opens); before that, straight from the scene table.
	public static void LoadScene(string name)
	{
		SceneList scene;
		if (SceneManager.isInitializeCommon && Enum.TryParse(name, out scene))
		{
			SingleObject<SceneManager>.instance.LoadScene(scene, TransitMode.Transit_NONE);
			return;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(name);
	}

	// What an NGUI button wired to Type.Method does: calls it on the active component of that type.
	public static void Click(string target, string arg = null)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		Type type = AppDomain.CurrentDomain.GetAssemblies()
			.Select(a => a.GetType(typeName, false))
			.FirstOrDefault(t => t != null);
		if (type == null)
		{
			throw new ArgumentException("no type " + typeName);
		}
		Component component = EngineHost.FindActive(type);
		if (component == null)
		{
			throw new ArgumentException("no active " + typeName);
		}
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1))
			.FirstOrDefault();
		if (method == null)
		{
			throw new ArgumentException("no method " + target);
		}
		object[] args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
		method.Invoke(component, args);
	}

	static object Convert(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (type == typeof(GameObject))
		{
			return GameObject.Find(text);
		}
		return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
