// Stand-in for Unity's player loop (not a Unity type): the host that runs frames, loads scenes and draws the text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class Messages
		{
			internal MethodInfo awake, onEnable, start, update, lateUpdate, fixedUpdate, onDisable, onDestroy;
		}

		static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
		static string pendingScene;
		static AsyncOperation pendingOp;
		internal static Scene activeScene;
		internal static int suspend;	// >0 while a scene is built or a hierarchy cloned: Awake/OnEnable wait until it is whole
		static int building;
		static bool inFrame;

		// Debug.Log output (stderr unless a host sets it).
		public static Action<string> Log = s => Console.Error.WriteLine(s);

		// Exceptions that game code threw inside the engine's calls (logged and swallowed, as Unity does).
		public static readonly List<Exception> Errors = new List<Exception>();

		// Placeholders fill the unassigned serialized fields of every component added (DESIGN.md).
		internal static bool FillPlaceholders { get { return true; } }

		public static IEnumerable<string> SceneNames { get { return sceneOrder; } }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		// A prefab's saved data beyond the blank placeholders: dress runs on the blank prefab Resources.Load makes for path.
		public static void RegisterPrefab(string path, Action<GameObject> dress)
		{
			prefabs[path] = dress;
		}

		internal static void DressPrefab(string path, GameObject prefab)
		{
			Action<GameObject> dress;
			if (prefabs.TryGetValue(path, out dress)) dress(prefab);
		}

		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index; }

		internal static bool RequestScene(string name, AsyncOperation op)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return false;
			}
			pendingScene = name;
			pendingOp = op;
			return true;
		}

		public static void Reset()
		{
			for (int pass = 0; pass < 3 && roots.Count > 0; pass++)
			{
				foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			}
			foreach (Coroutine c in coroutines) c.done = true;
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			pendingScene = null;
			pendingOp = null;
			activeScene = default(Scene);
			suspend = building = 0;
			Resources.Clear();
			Time.Reset();
			ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient.StandInResetLobby();
			Errors.Clear();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			if (inFrame) throw new InvalidOperationException("EngineHost.Frame called inside a frame");
			inFrame = true;
			try
			{
				ExitGames.Client.Photon.LoadBalancing.StandInDevice.PlayAll();
				Time.Step();
				// Runs exactly one FixedUpdate pass per frame, whatever the frame's length. Unity
				// runs FixedUpdate once for each fixed time step that fits in the elapsed time,
				// which can be none or several per frame.
				Pass(3);
				Resume(2);
				Pass(0);
				Pass(1);
				Resume(0);
				Pass(2);
				Resume(1);
				ProcessDestroys();
				LoadPendingScene();
				behaviours.RemoveAll(b => b.destroyed);
				coroutines.RemoveAll(c => c.done);
			}
			finally
			{
				inFrame = false;
			}
			PlayerPrefs.Flush();
		}

		// 0 Start, 1 Update, 2 LateUpdate, 3 FixedUpdate.
		static void Pass(int kind)
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.live) continue;
				Messages m = b.messages;
				if (kind == 0)
				{
					if (b.started) continue;
					b.started = true;
					if (m.start != null && Call(b, m.start, null) is IEnumerator e && b.live) b.StartCoroutine(e);
				}
				else if (b.started)
				{
					MethodInfo mi = kind == 1 ? m.update : kind == 2 ? m.lateUpdate : m.fixedUpdate;
					if (mi != null) Call(b, mi, null);
				}
			}
		}

		// 0 after Update, 1 end of frame, 2 after FixedUpdate.
		static void Resume(int phase)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = coroutines[i];
				try
				{
					c.Resume(phase);
				}
				catch (Exception e)
				{
					Report(e);
					c.Stop();
				}
			}
		}

		static void ProcessDestroys()
		{
			double now = Time.now + 1e-4;
			for (int i = 0; i < doomed.Count; i++)
			{
				if (doomed[i].Value > now) continue;
				Object o = doomed[i].Key;
				doomed.RemoveAt(i--);
				DestroyNow(o);
			}
		}

		static void LoadPendingScene()
		{
			if (pendingScene == null || (pendingOp != null && !pendingOp.allowSceneActivation)) return;
			string name = pendingScene;
			AsyncOperation op = pendingOp;
			pendingScene = null;
			pendingOp = null;
			foreach (GameObject g in roots.ToArray())
			{
				if (!g.keep) DestroyNow(g);
			}
			activeScene = new Scene(name, sceneOrder.IndexOf(name));
			suspend++;
			building++;
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				suspend--;
				building--;
			}
			foreach (GameObject g in roots.ToArray()) Refresh(g, false);
			if (op != null) op.done = true;
			SceneManagement.SceneManager.OnLoaded(activeScene);
		}

		internal static void Register(MonoBehaviour mb)
		{
			mb.messages = MessagesOf(mb.GetType());
			behaviours.Add(mb);
		}

		internal static Messages MessagesOf(Type t)
		{
			lock (messageCache)
			{
				Messages m;
				if (!messageCache.TryGetValue(t, out m))
				{
					m = new Messages
					{
						awake = Find(t, "Awake", 0),
						onEnable = Find(t, "OnEnable", 0),
						start = Find(t, "Start", 0),
						update = Find(t, "Update", 0),
						lateUpdate = Find(t, "LateUpdate", 0),
						fixedUpdate = Find(t, "FixedUpdate", 0),
						onDisable = Find(t, "OnDisable", 0),
						onDestroy = Find(t, "OnDestroy", 0)
					};
					messageCache[t] = m;
				}
				return m;
			}
		}

		// The most derived instance method of that name (any access) taking at most maxParams parameters.
		static MethodInfo Find(Type type, string name, int maxParams)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= maxParams) return m;
				}
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			lock (methodCache)
			{
				MethodInfo m;
				if (!methodCache.TryGetValue((type, name), out m)) methodCache[(type, name)] = m = Find(type, name, 1);
				return m;
			}
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			if (Errors.Count < 1000) Errors.Add(e);
			Debug.LogException(e);
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's activity and its enabled flag.
		// wake: it wakes even on an inactive object (a component that stands for one which woke earlier).
		internal static void UpdateState(MonoBehaviour mb, bool wake = false)
		{
			if (suspend > 0 || mb.destroyed || mb.dying || mb.go.dying) return;
			bool goLive = mb.go.Live();
			if ((goLive || wake) && !mb.awoken)
			{
				mb.awoken = true;
				if (mb.shallow)
				{
					// A placeholder made at the depth bound comes into play: its blank fields get their placeholders now.
					mb.shallow = false;
					suspend++;
					try
					{
						Placeholders.Fill(mb, mb.go, 1);
					}
					finally
					{
						suspend--;
					}
					foreach (Transform ch in mb.go.transform.children.ToArray()) Refresh(ch.gameObject, false);
				}
				Call(mb, mb.messages.awake, null);
				if (mb.destroyed) return;
				goLive = mb.go.Live();
			}
			bool want = goLive && mb.enabledFlag;
			if (want != mb.live)
			{
				mb.live = want;
				Call(mb, want ? mb.messages.onEnable : mb.messages.onDisable, null);
			}
			if (!goLive) mb.StopAllCoroutines();
		}

		internal static void Refresh(GameObject g, bool top)
		{
			if (suspend > 0 || (!top && !g.active)) return;
			List<Component> cs = g.components;
			for (int i = 0; i < cs.Count; i++)
			{
				if (cs[i] is MonoBehaviour mb) UpdateState(mb);
			}
			List<Transform> ch = g.transform.children;
			for (int i = 0; i < ch.Count; i++) Refresh(ch[i].gameObject, false);
		}

		internal static void QueueDestroy(Object o, float delay)
		{
			if ((object)o != null && !o.destroyed) doomed.Add(new KeyValuePair<Object, double>(o, Time.now + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed || o.dying) return;
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (o is GameObject g)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(g, all);
				foreach (GameObject x in all) x.dying = true;
				foreach (GameObject x in all) foreach (Component c in x.components.ToArray()) Disable(c);
				foreach (GameObject x in all) foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, mb.messages.onDestroy, null);
				Transform t = g.transform;
				if (t.parentT != null) t.parentT.children.Remove(t);
				else roots.Remove(g);
				t.parentT = null;
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component c in x.components)
					{
						c.destroyed = true;
						if (c is MonoBehaviour mb) mb.StopAllCoroutines();
					}
				}
			}
			else if (o is Component c)
			{
				if (c.go.dying) return;
				c.dying = true;
				Disable(c);
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, mb.messages.onDestroy, null);
				(c as MonoBehaviour)?.StopAllCoroutines();
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				o.dying = true;
				if (o is ScriptableObject)
				{
					Messages m = MessagesOf(o.GetType());
					Call(o, m.onDisable, null);
					Call(o, m.onDestroy, null);
				}
				o.destroyed = true;
			}
		}

		static void Disable(Component c)
		{
			if (c is MonoBehaviour mb && mb.live)
			{
				mb.live = false;
				Call(mb, mb.messages.onDisable, null);
			}
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.transform.children) Collect(t.gameObject, all);
		}

		// Every object in the scene, parents before children (inactive ones too).
		public static IEnumerable<GameObject> AllObjects
		{
			get
			{
				List<GameObject> all = new List<GameObject>();
				foreach (GameObject g in roots) Collect(g, all);
				return all;
			}
		}

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			Stack<Transform> stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (!t.gameObject.active || t.destroyed) continue;
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		// The first component of that type on an active object (and enabled, if a Behaviour).
		public static Component FindActive(Type type)
		{
			foreach (Component c in FindAllActive(type)) return c;
			return null;
		}

		// Every such component, in the order of the screen dump.
		public static IEnumerable<Component> FindAllActive(Type type)
		{
			foreach (GameObject g in LiveObjects())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) yield return c;
				}
			}
		}

		public static T FindActive<T>() where T : Component { return (T)FindActive(typeof(T)); }

		// The text screen: one line per active object, indented by depth, with what its components show.
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in roots) Dump(g, 0, sb);
			return sb.ToString();
		}

		static void Dump(GameObject g, int depth, StringBuilder sb)
		{
			if (!g.active || g.destroyed) return;
			sb.Append(' ', depth * 2).Append(g.name);
			foreach (Component c in g.components.ToArray())
			{
				string s = c.StandInDump();
				// A game's sprite animation shows through its public isPlay().
				MethodInfo isPlay = c.GetType().GetMethod("isPlay", Type.EmptyTypes);
				if (s == null && isPlay != null && isPlay.ReturnType == typeof(bool) && (bool)isPlay.Invoke(c, null)) s = "playing";
				if (s != null) sb.Append(" [").Append(s).Append(']');
			}
			sb.Append('\n');
			foreach (Transform t in g.transform.children.ToArray()) Dump(t.gameObject, depth + 1, sb);
		}
	}
}
