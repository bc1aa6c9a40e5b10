using UnityEngine;

// A team plate of the trial (tower) team carousel: it shows the team its slot stands for.
public class BattleTowerListItem : MonoBehaviour
{
	public BattleTowerManager btm;
	public int itemIndex;
	public Transform root;
	public UILabel teamLabel;

	public void SetItem(int teamIndex)
	{
		if (btm && teamIndex < btm.battleTowerTeams.Count)
			teamLabel.text = btm.battleTowerTeams[teamIndex].label;
	}
}
