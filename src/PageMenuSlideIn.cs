using UnityEngine;

/// <summary>
/// Slides a page's contents in from the side when its list is filled; the list shows its scroll
/// bar once the slide has ended.
/// </summary>
public class PageMenuSlideIn : MonoBehaviour
{
	public enum State
	{
		Start,
		End,
	}

	public Vector3 offset = new Vector3(720f, 0f, 0f);
	public float duration = 0.25f;

	private State state = State.End;
	private Vector3 homePosition;
	private float time;

	public bool isEndState
	{
		get { return state == State.End; }
	}

	private void Awake()
	{
		homePosition = transform.localPosition;
	}

	public void Initialize()
	{
		state = State.Start;
		time = 0f;
		transform.localPosition = homePosition + offset;
	}

	public void ResetPosition()
	{
		state = State.End;
		transform.localPosition = homePosition;
	}

	private void Update()
	{
		if (state != State.Start)
		{
			return;
		}
		time += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
		// Eases out: fast at first, settling on the home position.
		transform.localPosition = Vector3.Lerp(homePosition + offset, homePosition, 1f - (1f - t) * (1f - t));
		if (t >= 1f)
		{
			state = State.End;
		}
	}
}
