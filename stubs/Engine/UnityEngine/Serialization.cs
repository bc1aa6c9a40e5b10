// Stand-in for Unity's serialized data (UnityEngine): which fields Unity keeps, hierarchy cloning for Instantiate,
// and the blank placeholders that stand for scene and prefab data that the stand-in has not got.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Serial
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.
		internal static FieldInfo[] Fields(Type type)
		{
			lock (cache)
			{
				FieldInfo[] fields;
				if (cache.TryGetValue(type, out fields)) return fields;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
						if (Serializable(f.FieldType)) list.Add(f);
					}
				}
				return cache[type] = list.ToArray();
			}
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (IsList(t)) return Element(t.GetGenericArguments()[0]);
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			return IsPlain(t);
		}

		static bool Element(Type t) { return !t.IsArray && !IsList(t) && Serializable(t); }

		// A [Serializable] class of the game's or the stand-in's own, which Unity keeps by value.
		internal static bool IsPlain(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.ContainsGenericParameters && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		internal static object New(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (Exception)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}
	}

	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays)
		{
			return Clone(original, parent, worldStays, false, default(Vector3), default(Quaternion));
		}

		internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
		{
			return Clone(original, parent, true, true, position, rotation);
		}

		static Object Clone(Object original, Transform parent, bool worldStays, bool posed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			EngineHost.suspend++;
			try
			{
				root = CloneTree(src, map);
				foreach (KeyValuePair<object, object> p in map)
				{
					if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
				}
				root.name = src.name + "(Clone)";
				root.blank = src.blank;
				Transform t = root.transform, st = src.transform;
				if (parent != null) t.SetParentRaw(parent);
				if (posed)
				{
					t.position = position;
					t.rotation = rotation;
				}
				else if (parent == null || worldStays)
				{
					t.position = st.position;
					t.rotation = st.rotation;
				}
			}
			finally
			{
				EngineHost.suspend--;
			}
			EngineHost.Refresh(root, true);
			root.wokeAtClone = root.blank && root.Live();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name);
			g.layer = s.layer;
			g.tag = s.tag;
			g.active = s.active;
			g.transform.CopyLocal(s.transform);
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (Component c in s.components)
			{
				if (c is Transform) continue;
				Component n = g.Attach(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				if (c is MonoBehaviour m) ((MonoBehaviour)n).shallow = m.shallow;
				map[c] = n;
			}
			foreach (Transform ch in s.transform.children)
			{
				CloneTree(ch.gameObject, map).transform.SetParentRaw(g.transform);
			}
			return g;
		}

		static Object CloneAsset(Object original)
		{
			Object o;
			if (original is ScriptableObject)
			{
				o = (Object)Serial.New(original.GetType());
				CopyFields(original, o, new Dictionary<object, object>());
			}
			else
			{
				o = original.ShallowCopy();
			}
			o.name = original.name + "(Clone)";
			return o;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Serial.Fields(src.GetType()))
			{
				f.SetValue(dst, Copy(f.GetValue(src), map, 0));
			}
		}

		// Copies a serialized value as Unity does: references into the cloned hierarchy point at the clone,
		// arrays, lists and [Serializable] classes are copied by value.
		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
				return r;
			}
			if (Serial.IsList(t))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Copy(e, map, depth));
				return l;
			}
			if (Serial.IsPlain(t) && depth < 7)
			{
				object n = Serial.New(t);
				foreach (FieldInfo f in Serial.Fields(t)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}

	static class Placeholders
	{
		const int MaxDepth = 3;

		static bool IsPrefabName(string n)
		{
			return n.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || n.IndexOf("prehab", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		internal static bool Addable(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
		}

		// Gives each unassigned serialized field of the game's own types a blank value: "" for strings, empty arrays
		// and lists, for a component the object's own or a parent's of that type (a collider: the object's own) or else a
		// child object holding one, an object outside the scene for prefabs, a blank asset.
		internal static void Fill(object target, GameObject owner, int depth)
		{
			foreach (FieldInfo f in Serial.Fields(target.GetType()))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
				object v = f.GetValue(target);
				// A hidden field holds what code gave it; only a plain class Unity still creates (it keeps no null).
				if (f.IsDefined(typeof(HideInInspector), false))
				{
					if (v == null && depth < MaxDepth && Serial.IsPlain(f.FieldType)) f.SetValue(target, Serial.New(f.FieldType));
					continue;
				}
				if (v != null)
				{
					// A plain class that the field's initializer made gets the scene data's content all the same.
					if (depth < MaxDepth && Serial.IsPlain(v.GetType())) Fill(v, owner, depth + 1);
					continue;
				}
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (Serial.IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
				else if (depth >= MaxDepth)
				{
					if (target is MonoBehaviour mb) mb.shallow = true;
				}
				else if (typeof(Object).IsAssignableFrom(t)) f.SetValue(target, Make(t, f.Name, owner, depth + 1));
				else if (Serial.IsPlain(t))
				{
					object n = Serial.New(t);
					Fill(n, owner, depth + 1);
					f.SetValue(target, n);
				}
			}
		}

		static Object Make(Type t, string name, GameObject owner, int depth)
		{
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Asset(t, name, depth);
			if (t != typeof(GameObject) && t != typeof(Transform) && !Addable(t)) return null;
			bool prefab = owner == null || IsPrefabName(name) || t.Name == "UIAtlas" || t.Name == "UIFont";
			if (!prefab && t != typeof(GameObject) && t != typeof(Transform))
			{
				// Scenes mostly point such fields at the object itself or a parent (a page at its page manager); a collider
				// field at the object's own collider (a list item's icon has its own), else a new one.
				for (Transform p = owner.transform; p != null; p = typeof(Collider).IsAssignableFrom(t) ? null : p.parentT)
				{
					Component c = p.gameObject.GetComponentNoAdd(t);
					if (c != null) return c;
				}
			}
			GameObject g = prefab ? GameObject.Asset(name) : new GameObject(name);
			// A scene placeholder stands for scene data as a prefab's does: asked for a component it lacks, it had one.
			g.blank = true;
			if (!prefab) g.transform.SetParentRaw(owner.transform);
			if (t == typeof(GameObject)) return g;
			if (t == typeof(Transform)) return g.transform;
			return g.AddComponentInternal(t, true, depth);
		}

		internal static Object Asset(Type t, string name, int depth)
		{
			if (t.IsAbstract || t == typeof(Object)) return null;
			if (typeof(ScriptableObject).IsAssignableFrom(t)) return ScriptableObject.Create(t, name, true, depth);
			Object o = (Object)Serial.New(t);
			o.name = name;
			return o;
		}
	}
}
