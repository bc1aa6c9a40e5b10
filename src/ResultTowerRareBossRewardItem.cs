using UnityEngine;

// The reward of one rare-boss map in a trial result: the map number, the reward and the stamp
// that marks a reward already taken.
public class ResultTowerRareBossRewardItem : MonoBehaviour
{
	public UILabel mapLabel;
	public UILabel rewardLabel;
	public GameObject stamp;

	public bool isActive { get { return gameObject.activeSelf; } }

	public void Initialize()
	{
		mapLabel.text = string.Empty;
		rewardLabel.text = string.Empty;
		stamp.SetActive(false);
	}

	public void SetState(int mapNo, Net.EventInfoData reward)
	{
		mapLabel.text = mapNo.ToString();
		rewardLabel.text = reward != null ? reward.boxData.num.ToString() : string.Empty;
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetStamp(bool taken)
	{
		stamp.SetActive(taken);
	}
}
