// Stand-in for Unity's GameObject (UnityEngine): components, activation, lookup and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject. The Transform is kept first in the component list, and the
	/// object registers with EngineHost unless it is prefab data. Activation changes, component
	/// additions and messages go through EngineHost.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>(2);
		readonly Transform tr;
		internal bool active = true;
		internal bool asset;	// prefab data outside the scene: never runs, never dumped
		internal bool blank;	// a placeholder (prefab, clone or scene object): GetComponent adds what it lacks
		internal bool wokeAtClone;	// a placeholder prefab's clone that was live when it was made
		internal bool keep;		// DontDestroyOnLoad

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
			: this(name, false)
		{
		}

		public GameObject(string name, params Type[] components)
			: this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		GameObject(string name, bool isAsset)
		{
			base.name = name;
			asset = isAsset;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!isAsset) EngineHost.roots.Add(this);
		}

		internal static GameObject Asset(string name)
		{
			GameObject g = new GameObject(name, true);
			g.blank = true;
			return g;
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return Live(); } }

		internal bool ChainActive()
		{
			for (Transform t = tr; t != null; t = t.parentT)
			{
				if (!t.go.active) return false;
			}
			return true;
		}

		// Active in the scene: this and every parent active, not destroyed, not prefab data.
		internal bool Live()
		{
			Transform t = tr;
			while (true)
			{
				GameObject g = t.go;
				if (!g.active || g.destroyed) return false;
				if (t.parentT == null) return !g.asset;
				t = t.parentT;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = Live();
			active = value;
			if (Live() != was) EngineHost.Refresh(this, true);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject Find(string name)
		{
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in EngineHost.LiveObjects())
			{
				Transform t = g.tr;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.go.name == parts[i])
				{
					t = t.parentT;
					i--;
				}
				if (i < 0 && (!fromRoot || t == null)) return g;
			}
			return null;
		}

		// Adds a component without running its life cycle (for cloning).
		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.Register(mb);
			return c;
		}

		internal Component AddComponentInternal(Type type, bool fill, int depth)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (req != null && GetComponentNoAdd(req) == null && Placeholders.Addable(req)) AddComponentInternal(req, fill, depth);
				}
			}
			EngineHost.suspend++;
			Component c;
			try
			{
				c = Attach(type);
				if (fill) Placeholders.Fill(c, this, depth);
			}
			finally
			{
				EngineHost.suspend--;
			}
			if (fill) EngineHost.Refresh(this, true);
			else if (c is MonoBehaviour mb) EngineHost.UpdateState(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, EngineHost.FillPlaceholders, 0); }

		internal Component GetComponentNoAdd(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (type.IsInstanceOfType(components[i])) return components[i];
			}
			return null;
		}

		Component AddBlank(Type type)
		{
			if (!blank || !Placeholders.Addable(type)) return null;
			Component c = AddComponentInternal(type, true, 1);
			// It stands for a component the clone had when it was made: it woke then if the clone was live.
			if (wokeAtClone && c is MonoBehaviour mb) EngineHost.UpdateState(mb, true);
			return c;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is T t) return t;
			}
			// On a placeholder object, a missing component is added through AddBlank and returned.
			// Unity's GetComponent gives null here, as this stub does for other objects.
			return blank ? (T)(object)AddBlank(typeof(T)) : default(T);
		}

		/// <summary>
		/// As in the generic form, a placeholder object gets the missing component added rather
		/// than null.
		/// </summary>
		public Component GetComponent(Type type) { return GetComponentNoAdd(type) ?? AddBlank(type); }

		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }

		public T[] GetComponents<T>() { return Collect<T>(false, false, true); }

		public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = Collect<T>(true, includeInactive, false);
			if (all.Length > 0) return all[0];
			// A placeholder object that finds nothing in itself or its children gets the component
			// added to itself, where Unity returns null.
			return blank ? (T)(object)AddBlank(typeof(T)) : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive, false); }

		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInParent<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = tr; t != null; t = t.parentT)
			{
				if (includeInactive || t.go.ChainActive()) Add(t.go, list);
			}
			return list.ToArray();
		}

		T[] Collect<T>(bool children, bool includeInactive, bool self)
		{
			List<T> list = new List<T>();
			if (self || includeInactive || ChainActive()) Walk(this, list, children, includeInactive);
			return list.ToArray();
		}

		static void Add<T>(GameObject g, List<T> list)
		{
			foreach (Component c in g.components)
			{
				if (c is T t) list.Add(t);
			}
		}

		static void Walk<T>(GameObject g, List<T> list, bool children, bool includeInactive)
		{
			Add(g, list);
			if (!children) return;
			foreach (Transform ch in g.tr.children)
			{
				if (includeInactive || ch.go.active) Walk(ch.go, list, true, includeInactive);
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			foreach (GameObject g in Array.ConvertAll(GetComponentsInChildren<Transform>(), t => t.go)) got |= g.Deliver(methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		bool Deliver(string methodName, object value)
		{
			if (!Live()) return false;
			bool got = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				got = true;
				EngineHost.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			return got;
		}
	}
}
