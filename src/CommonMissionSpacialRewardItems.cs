using UnityEngine;

// The special rewards of a mission (one per sub mission) shown in the battle menu: one icon place
// per reward; places beyond the mission's rewards are hidden.
public class CommonMissionSpacialRewardItems : MonoBehaviour
{
	public Transform[] rewardIconParent = new Transform[0];

	public void Initialize(uint missionId, MissionInfo info)
	{
		int count = info != null ? info.subMission.Count : 0;
		for (int i = 0; i < rewardIconParent.Length; ++i)
		{
			rewardIconParent[i].gameObject.SetActive(i < count);
			if (i < count)
				rewardIconParent[i].name = "Reward_" + missionId + "_" + info.subMission[i];
		}
	}
}
