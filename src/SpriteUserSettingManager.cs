using System.Collections.Generic;
using UnityEngine;

// What the sprite animations tell the battle through their user data: how many cut-ins and
// blows a skill motion triggers, and the hit marks they call.
public class SpriteUserSettingManager : SingleObject<SpriteUserSettingManager>
{
	// The kind of hit mark an animation calls for.
	public enum HitType
	{
		Normal,
		Critical,
		Weak,
	}

	// Something an animation's user data can call back (a unit, a gimmick).
	public interface ICallObject
	{
	}

	public class AnimDetail
	{
		public int cutinCount;
		public int blowCount;
	}

	readonly Dictionary<string, AnimDetail> details = new Dictionary<string, AnimDetail>();

	// Motions with no user data have no cut-in or blow.
	public AnimDetail GetDetail(string animationName)
	{
		AnimDetail detail;
		return !string.IsNullOrEmpty(animationName) && details.TryGetValue(animationName, out detail) ? detail : null;
	}
}
