using System;
using UnityEngine;

// The defeat: its effect plays, then the player is asked to continue (a team defeat in the tower
// only plays the effect).
public class BattleFailedManager
{
	const float EffectTime = 1f;
	Action onShown;
	float timer = -1f;
	bool failed;

	public bool isPlaying { get { return 0f <= timer; } }

	public void Initialize(Action onShown)
	{
		this.onShown = onShown;
		failed = false;
		timer = -1f;
	}

	public bool IsFailed() { return failed; }

	public void GameOver()
	{
		if (failed)
			return;
		failed = true;
		timer = EffectTime;
	}

	public void GameDefeat()
	{
		failed = true;
		timer = EffectTime;
	}

	public void Update()
	{
		if (timer < 0f)
			return;
		timer -= Time.deltaTime;
		if (0f <= timer)
			return;
		timer = -1f;
		if (onShown != null)
			onShown();
	}

	public void Continue()
	{
		failed = false;
		timer = -1f;
	}
}
