using UnityEngine;

// The countdown of a versus battle's turn.
public class BattleNetworkTimer : MonoBehaviour
{
}
