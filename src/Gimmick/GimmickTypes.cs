using System;

// The parts a map gimmick (trap, poison floor, barrier...) is set up from. The maps of this build
// place no gimmick, so they carry no data yet.
namespace Gimmick
{
	// A gimmick's state, kept in an interrupted battle.
	[Serializable]
	public class Status
	{
	}

	// A gimmick's master data.
	public class Data
	{
	}

	// A gimmick placed by the map.
	public class Info
	{
	}

	// A gimmick brought by a wave attack.
	public class Wave
	{
	}

	// Runs the gimmicks of a wave.
	public class Controller
	{
	}

	// How a gimmick shows on the field.
	public class Effect
	{
		public enum Type
		{
			None,
			Floor,
			Object,
		}
	}
}
