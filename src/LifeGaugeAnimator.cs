using UnityEngine;

// The team's life gauge: it follows the shared life, and previews the life an aimed attack or
// heal would leave (Simulate).
public class LifeGaugeAnimator : MonoBehaviour
{
	public UISprite bar;
	public UISprite simulateBar;
	public UILabel lifeLabel;
	EntangledInt life;
	EntangledInt maxLife;
	int simulate;

	public void SetLife(EntangledInt life, EntangledInt maxLife, int simulate, int delay)
	{
		this.life = life;
		this.maxLife = maxLife;
		this.simulate = simulate;
		Refresh();
	}

	// value: the life change to preview (negative: damage).
	public void Simulate(int value)
	{
		simulate = value;
		Refresh();
	}

	// Where the bar's centre is, in screen units of half the screen height.
	public Vector2 GetGlobalBarCenterPoint()
	{
		return bar ? (Vector2)bar.cachedTransform.position : Vector2.zero;
	}

	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		if (life == null || maxLife == null)
			return;
		float max = Mathf.Max(1, maxLife.Value);
		bar.fillAmount = life.Value / max;
		simulateBar.fillAmount = Mathf.Clamp(life.Value + simulate, 0, maxLife.Value) / max;
		lifeLabel.text = life.Value + "/" + maxLife.Value;
	}
}
