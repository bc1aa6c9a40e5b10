using UnityEngine;

/// <summary>
/// Base of the game's widgets: shortcuts to the common managers and language text lookup.
/// </summary>
public class LanguageUtil : MonoBehaviour
{
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }
	public ExitGames.Client.MultiplayCode.MultiplayManager mm { get { return SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance; } }
}
