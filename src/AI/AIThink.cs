using UnityEngine;

namespace AIThink
{
	// The AI's choice for one turn: the attack and the map point it aims at.
	public struct Decision
	{
		public CharacterBase.UseAttackType attackType;
		public Vector2 point;
		public CharacterUnit target;
	}
}
