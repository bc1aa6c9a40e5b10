using UnityEngine;

/// <summary>
/// The team formation screen of a mission (scene SceneLocation): the team being edited and the
/// mission start button, which is held off while a start request is on its way.
/// </summary>
public class LocationPageManager : ScenePageManagerBase
{
	public Transform rootPageLocationTop;
	public UIButton missionStartButton;
	// The mission team being edited (1-based).
	[HideInInspector]
	public uint editTeam = 1;

	protected override SceneList sceneName { get { return SceneList.SceneLocation; } }

	protected override TransitMode startMode { get { return TransitMode.Location_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageLocationTop, mode => mode >= TransitMode.Location_Top && mode <= TransitMode.Location_SubMission_Mission_Guest_mode));
	}

	public void SetMissionStartButtonActive(bool isActive)
	{
		missionStartButton.isEnabled = isActive;
	}
}
