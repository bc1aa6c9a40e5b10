// Stand-in for Unity's SceneManagement.SceneManager and Scene: scenes are built by code that the host registers (EngineHost.RegisterScene).
using UnityEngine;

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

	public static class SceneManager
	{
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
