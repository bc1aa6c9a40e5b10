/*
 * Holds the enums for sprite animation color blending, alpha blending, bounds, inheritance,
 * sorting, part kinds and vertex numbers.
 */
namespace SpriteStudioForUnity
{
	public enum ColorBlendTarget
	{
		Whole,
		Vertex,
	}

	public enum ColorBlendType
	{
		Mix,
		Add,
		Sub,
		Mul,
	}

	public enum PartAlphaBlendType
	{
		Mix,
		Add,
		Sub,
		Mul,
		Nop,
	}

	public enum PartBoundsType
	{
		None,
		Circle,
	}

	public enum PartInheritType
	{
		Parent,
		Self,
	}

	public enum PartSortMode
	{
		Prio,
	}

	public enum PartType
	{
		Null,
		Normal,
	}

	public enum VertexNo
	{
		/// <summary>
		/// The four corners take 0 to 3 and Center takes 4. The count members give vertex totals: 5
		/// with the center and 4 without it.
		/// </summary>
		LeftBottom = 0,
		RightBottom = 1,
		RightTop = 2,
		LeftTop = 3,
		Center = 4,
		Triangle4Count = 5,
		/// <summary>
		/// Triangle2Count has the same value as Center, so converting 4 back to a name may return
		/// either of them.
		/// </summary>
		Triangle2Count = 4,
	}
}
