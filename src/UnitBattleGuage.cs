using UnityEngine;

// The chakra gauge of one unit on its plate.
public class UnitBattleGuage : MonoBehaviour
{
	public UISprite gauge;
	public UILabel chakraLabel;
	public CharacterUnit unit;

	void Update()
	{
		if (!unit)
			return;
		gauge.fillAmount = (float)unit.chakra / CharacterUnit.MaxChakra;
		chakraLabel.text = unit.chakra.ToString();
	}
}
