using UnityEngine;

// The bonus mark of a result made with special-bonus (tokkou) units: "+N%".
public class ResultTokkouIcon : MonoBehaviour
{
	public UILabel valueLabel;

	public void SetTokkouValue(float rate)
	{
		valueLabel.text = "+" + Mathf.RoundToInt(rate) + "%";
	}
}
