using UnityEngine;

// The title plate of the mission just played, on the result screen.
public class MissionSubject : MonoBehaviour
{
	public UILabel titleLabel;

	public void SetMissionData(SelectMissionData mission)
	{
		titleLabel.text = mission != null ? mission.name : string.Empty;
	}
}
