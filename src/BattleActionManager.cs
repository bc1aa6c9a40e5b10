using System.Collections.Generic;

// Actions queued for the units (a counter, a follow-up) that wait for the current attack.
public class BattleActionManager
{
	readonly List<CharacterUnit> queued = new List<CharacterUnit>();

	public void Add(CharacterUnit unit) { queued.Add(unit); }

	public void Reset() { queued.Clear(); }
}
