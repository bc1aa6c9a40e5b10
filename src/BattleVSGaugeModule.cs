using UnityEngine;

// The opponent's life gauge in a versus battle; it previews the change an aimed action would do.
public class BattleVSGaugeModule : MonoBehaviour
{
	public UILabel simulateLabel;

	public void Simulate(int value)
	{
		simulateLabel.text = value == 0 ? string.Empty : value.ToString();
	}
}
