using System.Collections.Generic;

// Loads the sprite animations of the battle's units; skill motions are added to the load list
// when a skill is about to play.
public class UnitSpriteCreate : SingleObject<UnitSpriteCreate>
{
	readonly List<string> loaded = new List<string>();

	public void AddLoadEx(string animationName)
	{
		if (!string.IsNullOrEmpty(animationName) && !loaded.Contains(animationName))
			loaded.Add(animationName);
	}
}
