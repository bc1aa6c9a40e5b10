using UnityEngine;

/// <summary>
/// The vertical drag of an endless list's table: the table's local y is the scroll offset, from
/// 0 (top) to totalHeight - windowHeight. Drags move it, a release lets it glide on
/// (mDeltaScrollY, the last move, is 0 once it rests), and MovePositionPress slides it to a place.
/// The list keeps only viewCount item objects and re-binds them as the table moves.
/// </summary>
// Drags reach the table through its collider, which the lists size to their content.
[RequireComponent(typeof(BoxCollider))]
public class EndlessScroller : MonoBehaviour
{
	// How many item objects a list keeps (enough to fill the window plus the cells being rebound).
	public int viewCount = 10;
	public float cellHeight = 100f;
	public float windowHeight;
	public float totalHeight;
	// The scroll of the last frame (the glide after a release); 0 when the table rests.
	[HideInInspector]
	public float mDeltaScrollY;
	// How much of the glide is kept each frame.
	public float damping = 0.9f;

	private bool isPressed;
	private bool isMoving = true;
	private bool isSliding;
	private float slideFrom;
	private float slideTo;
	private float slideTime;
	private float slideElapsed;

	private float maxY
	{
		get { return Mathf.Max(0f, totalHeight - windowHeight); }
	}

	// Whether drags move the table (off while a tutorial blocks the list).
	public void SetMoving(bool canMove)
	{
		isMoving = canMove;
	}

	// Puts the table at once at rate (0 top .. 1 bottom) of its range.
	public void MovePosition(float rate)
	{
		isSliding = false;
		mDeltaScrollY = 0f;
		SetY(Mathf.Clamp01(rate) * maxY);
	}

	// Slides the table to rate of its range in time seconds.
	public void MovePositionPress(float rate, float time)
	{
		slideFrom = transform.localPosition.y;
		slideTo = Mathf.Clamp01(rate) * maxY;
		slideTime = Mathf.Max(time, 0.0001f);
		slideElapsed = 0f;
		isSliding = true;
	}

	// NGUI's drag on the table (also forwarded by its items).
	public void OnDrag(Vector2 delta)
	{
		if (!isMoving)
		{
			return;
		}
		isSliding = false;
		mDeltaScrollY = delta.y;
		SetY(transform.localPosition.y + delta.y);
	}

	public void OnPress(bool pressed)
	{
		isPressed = pressed;
		if (pressed)
		{
			isSliding = false;
			mDeltaScrollY = 0f;
		}
	}

	private void Update()
	{
		float y = transform.localPosition.y;
		if (isSliding)
		{
			slideElapsed += Time.deltaTime;
			float next = Mathf.Lerp(slideFrom, slideTo, slideElapsed / slideTime);
			isSliding = slideElapsed < slideTime;
			mDeltaScrollY = isSliding ? next - y : 0f;
			SetY(next);
			return;
		}
		if (isPressed || mDeltaScrollY == 0f)
		{
			return;
		}
		mDeltaScrollY *= damping;
		if (Mathf.Abs(mDeltaScrollY) < 0.01f)
		{
			mDeltaScrollY = 0f;
		}
		SetY(y + mDeltaScrollY);
	}

	// The table stays within its range; reaching an end stops the glide.
	private void SetY(float y)
	{
		float clamped = Mathf.Clamp(y, 0f, maxY);
		if (clamped != y && !isSliding)
		{
			mDeltaScrollY = 0f;
		}
		Vector3 position = transform.localPosition;
		position.y = clamped;
		transform.localPosition = position;
	}
}
