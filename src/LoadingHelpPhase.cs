// Where a loading-help entry's text and image stand.
public enum LoadingHelpPhase
{
	Unload,
	Loading,
	Wait,
	Error,
}
