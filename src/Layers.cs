/// <summary>
/// The Unity layers the UI objects sit on.
/// </summary>
public enum Layers
{
	Default = 0,
	AppMain = 8,
	Header = 9,
	Window = 10,
}
