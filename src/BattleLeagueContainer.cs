using UnityEngine;

// The prefabs only a league battle uses.
public class BattleLeagueContainer : MonoBehaviour
{
}
