using UnityEngine;

// The stamp menu of a multiplayer battle.
public class BattleMultiStampMenu : MonoBehaviour
{
	public UIGrid stampGrid;
}
