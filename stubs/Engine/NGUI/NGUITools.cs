// Stand-in for NGUI's helpers (NGUITools, NGUIMath, NGUIText, BetterList<T>).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return AttachChild(parent, Object.Instantiate(prefab));
	}

	public static GameObject AddChild(GameObject parent)
	{
		return AttachChild(parent, new GameObject());
	}

	// Puts go under parent at the origin, unrotated and unscaled, on the parent's layer.
	static GameObject AttachChild(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// New child widget drawn above everything else under the parent.
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth + 1);
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}
}

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	// A point in t's local space, expressed in the space of its ancestor (or in world space when it is not one).
	internal static Vector3 ToAncestorSpace(Transform t, Transform ancestor, Vector3 p)
	{
		for (; t != null && t != ancestor; t = t.parent)
			p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
		if (t == null && ancestor != null) p = FromWorld(ancestor, p);
		return p;
	}

	static Vector3 FromWorld(Transform t, Vector3 p)
	{
		if (t.parent != null) p = FromWorld(t.parent, p);
		p = Quaternion.Inverse(t.localRotation) * (p - t.localPosition);
		Vector3 s = t.localScale;
		return new Vector3(s.x != 0f ? p.x / s.x : 0f, s.y != 0f ? p.y / s.y : 0f, s.z != 0f ? p.z / s.z : 0f);
	}

	// Bounds of the active widgets under content, in relativeTo's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		if (content != null)
		{
			foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled) continue;
				foreach (Vector3 c in w.localCorners)
				{
					Vector3 p = ToAncestorSpace(w.transform, relativeTo, c);
					p.z = 0f;
					if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
					else b.Encapsulate(p);
				}
			}
		}
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		return CalculateRelativeWidgetBounds(t, t);
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// Removes [RRGGBB], [-], [b] and similar markup, as the printed text shows it.
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i);
				if (end > i && end - i <= 9 && IsSymbol(text.Substring(i + 1, end - i - 1))) { i = end; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		if (s == "-" || s == "b" || s == "/b" || s == "i" || s == "/i" || s == "u" || s == "/u" || s == "s" || s == "/s" || s == "sub" || s == "/sub" || s == "sup" || s == "/sup" || s == "c" || s == "/c" || s == "/url") return true;
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (char ch in s) if (!System.Uri.IsHexDigit(ch)) return false;
		return true;
	}

	// Font model of the stand-in: half-width characters take half the font size, others the full size.
	internal static float CharWidth(char ch, int fontSize)
	{
		return ch < 0x2000 || (ch >= 0xff61 && ch <= 0xff9f) ? fontSize * 0.5f : fontSize;
	}

	internal static float LineWidth(string line, int fontSize, int spacingX)
	{
		float w = 0f;
		foreach (char ch in line) w += CharWidth(ch, fontSize) + spacingX;
		return line.Length > 0 ? w - spacingX : 0f;
	}

	// Splits the text at its line breaks and wherever a line would pass maxWidth (0: no limit).
	internal static List<string> WrapLines(string text, int fontSize, int spacingX, int maxWidth)
	{
		List<string> lines = new List<string>();
		foreach (string raw in text.Replace("\r", "").Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			float w = 0f;
			foreach (char ch in raw)
			{
				float cw = CharWidth(ch, fontSize);
				if (maxWidth > 0 && line.Length > 0 && w + cw > maxWidth)
				{
					lines.Add(line.ToString());
					line.Clear();
					w = 0f;
				}
				line.Append(ch);
				w += cw + spacingX;
			}
			lines.Add(line.ToString());
		}
		return lines;
	}
}

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) System.Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		for (int i = 0; i < size; i++) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return true;
		return false;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		buffer[index] = default(T);
		for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
		buffer[size] = default(T);
	}

	public void Clear() { size = 0; }

	public void Release() { size = 0; buffer = null; }
}
