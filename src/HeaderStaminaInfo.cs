using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The stamina of the common header: spending stamina counts the value down before the action
/// that spends it goes on.
/// </summary>
public class HeaderStaminaInfo : MonoBehaviour
{
	public UILabel staminaLabel;
	public float countDownTime = 0.5f;

	private Coroutine animation;
	private Action finished;
	private int target;

	private ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	public void UpdateStamina(int useStamina, Action callback)
	{
		StopAnimetion();
		finished = callback;
		int from = (int)ed.getStamina;
		target = Mathf.Max(0, from - useStamina);
		animation = StartCoroutine(CountDown(from));
	}

	private IEnumerator CountDown(int from)
	{
		for (float time = 0f; time < countDownTime; time += Time.deltaTime)
		{
			SetValue(Mathf.RoundToInt(Mathf.Lerp(from, target, time / countDownTime)));
			yield return null;
		}
		animation = null;
		Finish();
	}

	// The stamina now (unless a count down is showing).
	// Stamina recovers with time: the label follows it while no count-down runs.
	private void Update()
	{
		Show();
	}

	public void Show()
	{
		if (animation == null)
		{
			SetValue((int)ed.getStamina);
		}
	}

	// Ends the count at once: the final value shows and the waiting action goes on.
	public void StopAnimetion()
	{
		if (animation == null)
		{
			return;
		}
		StopCoroutine(animation);
		animation = null;
		Finish();
	}

	private void Finish()
	{
		SetValue(target);
		Action callback = finished;
		finished = null;
		if (callback != null)
		{
			callback();
		}
	}

	private void SetValue(int stamina)
	{
		staminaLabel.text = stamina + "/" + ed.getMaxStamina;
	}
}
