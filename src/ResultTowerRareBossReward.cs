using UnityEngine;

// One reward line of the trial result (clear, max hits): greyed when it was not earned.
public class ResultTowerRareBossReward : MonoBehaviour
{
	public UILabel label;
	public UISprite icon;

	public void SetEnabled(bool enabled)
	{
		Color c = enabled ? Color.white : Color.gray;
		label.color = c;
		icon.color = c;
	}
}
