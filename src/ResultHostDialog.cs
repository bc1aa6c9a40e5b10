using UnityEngine;

// The reward dialog of a result page: it is shown while its page runs and plays its opening when
// it is opened (the result opens it just before its page starts).
public class ResultHostDialog : MonoBehaviour
{
	public GameObject window;
	public TweenScale openTween;

	public void PageStart()
	{
		gameObject.SetActive(true);
	}

	public void PageEnd()
	{
		window.SetActive(false);
		gameObject.SetActive(false);
	}

	public void Open()
	{
		window.SetActive(true);
		openTween.ResetToBeginning();
		openTween.PlayForward();
	}
}
