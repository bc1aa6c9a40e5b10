/// <summary>
/// Wraps one CharacterUnit as a part inside a boss's part list.
/// </summary>
public class BossCharacterUnit {

	#region member variable
	public CharacterUnit unit;
	#endregion
}
