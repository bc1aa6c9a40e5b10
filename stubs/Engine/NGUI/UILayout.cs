// Stand-in for NGUI's layout and scrolling (UIGrid, UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive;
	public bool keepWithinPanel;
	public OnReposition onReposition;
	public System.Comparison<Transform> onCustomSort;
	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform) return false;
		t.parent = null;
		Reposition();
		return true;
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// Lays the children out in cells, row by row (or column by column), maxPerLine to a line.
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		Vector3[] pos = new Vector3[list.Count];
		for (int i = 0; i < list.Count; ++i)
		{
			float z = list[i].localPosition.z;
			pos[i] = arrangement == Arrangement.Vertical ? new Vector3(cellWidth * y, -cellHeight * x, z) : new Vector3(cellWidth * x, -cellHeight * y, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float fx, fy;
			if (arrangement == Arrangement.Vertical) { fx = Mathf.Lerp(0f, maxY * cellWidth, po.x); fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y); }
			else { fx = Mathf.Lerp(0f, maxX * cellWidth, po.x); fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y); }
			for (int i = 0; i < pos.Length; ++i) { pos[i].x -= fx; pos[i].y -= fy; }
		}
		for (int i = 0; i < list.Count; ++i) list[i].localPosition = pos[i];
		if (onReposition != null) onReposition();
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;
	[HideInInspector] public UICenterOnChild centerOnChild;
	protected float mScroll;
	protected bool mMoving;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool isDragging { get { return false; } }
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	// The scroll still to be travelled (set zero to stop it).
	public Vector3 currentMomentum
	{
		get { return canMoveHorizontally ? new Vector3(mScroll, 0f, 0f) : new Vector3(0f, -mScroll, 0f); }
		set
		{
			mScroll = canMoveHorizontally ? value.x : -value.y;
			mMoving = true;
		}
	}

	// Moves the content so the given fraction of it (0 = left/top, 1 = right/bottom) lines up with the view.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x; right += p.clipSoftness.x; bottom -= p.clipSoftness.y; top += p.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		Vector3 pos = transform.localPosition;
		Vector2 co = p.clipOffset;
		if (canMoveHorizontally) { pos.x += clip.x - ox; co.x = ox - p.baseClipRegion.x; }
		if (canMoveVertically) { pos.y += clip.y - oy; co.y = oy - p.baseClipRegion.y; }
		transform.localPosition = pos;
		p.clipOffset = co;
	}

	public void ResetPosition()
	{
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(NGUIMath.ToAncestorSpace(transform.parent, transform, absolute) - NGUIMath.ToAncestorSpace(transform.parent, transform, Vector3.zero));
	}

	// Moves the content back inside the view when it was dragged past an edge.
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null || !restrictWithinPanel) return false;
		Bounds b = bounds;
		Vector4 cr = p.finalClipRegion;
		Vector3 off = Vector3.zero;
		if (canMoveHorizontally) off.x = ConstrainAxis(b.min.x, b.max.x, cr.x, cr.z);
		if (canMoveVertically) off.y = ConstrainAxis(b.min.y, b.max.y, cr.y, cr.w);
		if (off.sqrMagnitude < 0.1f) return false;
		if (instant || dragEffect != DragEffect.MomentumAndSpring) MoveRelative(off);
		else SpringPanel.Begin(p.gameObject, transform.localPosition + off, 13f).strength = 8f;
		return true;
	}

	static float ConstrainAxis(float min, float max, float center, float size)
	{
		float lo = center - size * 0.5f, hi = center + size * 0.5f;
		if (max - min <= size) return lo - min;
		if (min > lo) return lo - min;
		if (max < hi) return hi - max;
		return 0f;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	public void UpdateScrollbars(bool recalculateBounds) { }
	public void InvalidateBounds() { }

	// Mouse-wheel scroll: the content moves by delta and then comes to rest.
	public void Scroll(float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		DisableSpring();
		mScroll += delta * scrollWheelFactor * 100f;
		mMoving = true;
	}

	protected virtual void LateUpdate()
	{
		if (!mMoving) return;
		float step = mScroll * Mathf.Min(1f, 10f * Time.unscaledDeltaTime);
		mScroll -= step;
		if (Mathf.Abs(mScroll) < 0.5f) { step += mScroll; mScroll = 0f; }
		if (canMoveHorizontally) MoveRelative(new Vector3(step, 0f, 0f));
		else if (canMoveVertically) MoveRelative(new Vector3(0f, -step, 0f));
		if (onMomentumMove != null) onMomentumMove();
		if (mScroll == 0f)
		{
			mMoving = false;
			RestrictWithinBounds(true);
			if (onStoppedMoving != null) onStoppedMoving();
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	[HideInInspector] public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

// Moves a panel towards a target position, shifting its clip offset so the view stays put.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		Vector3 before = transform.localPosition;
		float f = 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), Mathf.RoundToInt(Mathf.Min(Time.unscaledDeltaTime, 1f) * 1000f));
		Vector3 after = Vector3.Lerp(before, target, f);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
		if (done && onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// Springs the scroll view so the target's centre sits at the centre of the view.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		UIPanel p = sv != null ? sv.panel : null;
		if (p == null || target == null) return;
		mCenteredObject = target.gameObject;
		Vector4 cr = p.finalClipRegion;
		Vector3 offset = NGUIMath.ToAncestorSpace(target, p.transform, Vector3.zero) - new Vector3(cr.x, cr.y, 0f);
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(p.gameObject, p.transform.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
