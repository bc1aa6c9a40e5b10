/// <summary>
/// The header settings of one transit mode; helpButton_state says what the header's help button does.
/// </summary>
public class TransitModeParamData
{
	public enum HelpType
	{
		Non,
		Description,
		Help,
	}

	public TransitMode transitMode;
	public HelpType helpButton_state;
}
