// Stand-in for Unity's SceneManagement.SceneManager, Scene and LoadSceneMode (and Events.UnityAction): scenes are built by code that the host registers (EngineHost.RegisterScene).
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; }
		public int buildIndex { get; }
		public bool isLoaded { get { return name != null; } }
		public bool IsValid() { return name != null; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		// Raised once a scene is built and its objects are awake and enabled, before their Start.
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void OnLoaded(Scene scene)
		{
			if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
		}

		// Loaded at the end of the current frame: the scene's objects (all but DontDestroyOnLoad ones) go, the new scene is built.
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName, null); }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineHost.SceneName(sceneBuildIndex)); }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			if (!EngineHost.RequestScene(sceneName, op)) return null;
			return op;
		}

		public static Scene GetActiveScene() { return EngineHost.activeScene; }
	}
}
