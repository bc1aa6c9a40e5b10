/// <summary>
/// Scene framework state kept in ExternalData: where the last scene load went, the header help
/// state of the current page, and the page a shop reload returns to.
/// </summary>
public partial class ExternalData
{
	public TransitParam transitParam = new TransitParam();
	public TransitModeParamData _transitParamHelp = new TransitModeParamData();
	public TransitMode reloadTransitNextPage = TransitMode.Shop_MenuTop;

	public string transitParamScene
	{
		get { return transitParam != null ? transitParam.scene : null; }
	}

	public TransitMode transitParamTo
	{
		get { return transitParam != null ? (TransitMode)(int)transitParam.to : TransitMode.Transit_NONE; }
	}
}
