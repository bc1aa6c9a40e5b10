using UnityEngine;

/// <summary>
/// The scene title bar (the header label with its help and back buttons); stpm holds its state.
/// </summary>
public class SceneTitleManager : SingleObject<SceneTitleManager>
{
	public class SceneTitlePageManager
	{
		// What the help button of the current transit mode does.
		public TransitModeParamData.HelpType HelpButtonState()
		{
			TransitModeParamData help = SingleObject<ExternalData>.instance._transitParamHelp;
			return help != null ? help.helpButton_state : TransitModeParamData.HelpType.Non;
		}
	}

	public SceneTitlePageManager stpm = new SceneTitlePageManager();
}
