/*
 * Keeps one follow point and one zoom factor, converts points between field and screen with them,
 * and writes both onto two optional transforms whenever either changes.
 */
using UnityEngine;

// The battle camera: it follows a point and zooms; points convert between the followed view and
// the screen.
public class BattleScreenManager
{
	Vector2 follow;
	float zoom = 1f;
	Transform followRoot;
	Transform zoomRoot;

	/// <summary>
	/// Subtracts the follow point, then scales; PointConvertToFollow undoes it. Example: follow
	/// (10,0), zoom 2 maps (15,4) to (10,8), and back to (15,4).
	/// </summary>
	public void FollowConvertToPoint(ref Vector2 p) { p = (p - follow) * zoom; }
	/// <summary>
	/// Only x and y are converted; z is kept as it was.
	/// </summary>
	public void FollowConvertToPoint(ref Vector3 p) { p = (Vector3)(((Vector2)p - follow) * zoom) + new Vector3(0f, 0f, p.z); }
	public void PointConvertToFollow(ref Vector2 p) { p = p / zoom + follow; }
	public void SetFollowTo(Vector2 to) { follow = to; Apply(); }
	/// <summary>
	/// The 0.1 floor keeps the division in PointConvertToFollow from dividing by zero.
	/// </summary>
	public void SetZoom(float scale) { zoom = Mathf.Max(0.1f, scale); Apply(); }
	public void ZoomReset() { follow = Vector2.zero; zoom = 1f; Apply(); }

	public void SetTargetFollowRoot(Transform followRoot, Transform zoomRoot)
	{
		this.followRoot = followRoot;
		this.zoomRoot = zoomRoot;
		Apply();
	}

	/// <summary>
	/// Either root may be unset; moving followRoot by minus follow puts the followed point at the
	/// origin.
	/// </summary>
	void Apply()
	{
		if (followRoot)
			followRoot.localPosition = -(Vector3)follow;
		if (zoomRoot)
			zoomRoot.localScale = Vector3.one * zoom;
	}
}
