/*
 * Holds the labels and battle trigger of one opponent card; Awake creates a unit icon with its
 * texture under unitAnchor and hides it at once.
 */
using UnityEngine;
using Net;

public class ArenaOpponentDeck : MonoBehaviour
{
	public UnitIconBase unitIconBase { get; private set; }

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTexturePrefab;

	public Transform unitAnchor;

	public UILabel userNameLabel;

	public UILabel rankValueLabel;

	public UILabel arenaPointValueLabel;

	public UILabel recorWinValueLabel;

	public UILabel recorLoseValueLabel;

	public UIEventTrigger startBattleTrigger;

    public void Awake()
    {
        unitIconBase = unitIconBasePrefab.Instantiate<UnitIconBase>(unitAnchor);
        unitIconBase.iconTexture = unitIconTexturePrefab.Instantiate<UITexture>(unitIconBase.transform);
        unitIconBase.gameObject.SetActive(false);
    }

	// Use this for initialization
	public void Start ()
	{

	}
}
