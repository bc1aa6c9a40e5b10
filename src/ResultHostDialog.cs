using UnityEngine;

// The host's reward dialog of a multiplayer result: it is shown while its page runs and plays
// its opening when the player opens it.
public class ResultHostDialog : MonoBehaviour
{
	public GameObject window;
	public TweenScale openTween;

	public void PageStart()
	{
		gameObject.SetActive(true);
		window.SetActive(false);
	}

	public void PageEnd()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		window.SetActive(true);
		openTween.ResetToBeginning();
		openTween.PlayForward();
	}
}
