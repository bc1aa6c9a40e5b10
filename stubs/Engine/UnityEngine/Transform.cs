// Stand-in for Unity's Transform (UnityEngine): the hierarchy and the position, rotation and scale in it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT != null) t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == null) p = null;	// a destroyed parent counts as none
			if (p == parentT) return;
			for (Transform t = p; t != null; t = t.parentT)
			{
				if (t == this) return;
			}
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.Live();
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(ps.x == 0f ? ls.x : ws.x / ps.x, ps.y == 0f ? ls.y : ws.y / ps.y, ps.z == 0f ? ls.z : ws.z / ps.z);
			}
			if (go.Live() != was) EngineHost.Refresh(go, true);
		}

		// Moves this in the hierarchy keeping local values, with no life cycle.
		internal void SetParentRaw(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			else if (!go.asset) EngineHost.roots.Remove(go);
			parentT = p;
			if (p != null) p.children.Add(this);
			else if (!go.asset) EngineHost.roots.Add(go);
		}

		internal void CopyLocal(Transform t)
		{
			lp = t.lp;
			lr = t.lr;
			ls = t.ls;
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT)
			{
				if (t == p) return true;
			}
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform t in children.ToArray()) t.SetParent(null, true);
		}

		public int GetSiblingIndex()
		{
			return parentT != null ? parentT.children.IndexOf(this) : EngineHost.roots.IndexOf(go);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentT == null)
			{
				if (go.asset) return;
				EngineHost.roots.Remove(go);
				EngineHost.roots.Insert(Mathf.Clamp(index, 0, EngineHost.roots.Count), go);
				return;
			}
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		/// <summary>
		/// Enumerates a copy of the child list taken when the loop starts, so children added,
		/// removed or reparented inside a foreach neither throw nor shift the iteration; Unity's
		/// enumerator reads the live child list by index on each step.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
