/*
 * Holds the enums and the event delegate for the sprite-to-particles asset: material slots,
 * renderer kinds, sprite modes and shader parameters.
 */
namespace SpriteToParticlesAsset
{
	/// <summary>
	/// MaterialIndex is internal, so only this assembly can use it; Particle is 0 and Trail is 1.
	/// </summary>
	internal enum MaterialIndex
	{
		Particle,
		Trail,
	}

	public enum RenderSystemUsing
	{
		SpriteRenderer,
		ImageRenderer,
		TextureRenderer,
	}

	public delegate void SimpleEvent();

	public enum SpriteMode
	{
		Dynamic,
		Static,
	}

	/// <summary>
	/// TtPAddParameter and TtPAlphaParameter have the same members with the same values, but they
	/// remain separate types.
	/// </summary>
	public enum TtPAddParameter
	{
		TextureName,
		TrailTextureName,
	}

	public enum TtPAlphaParameter
	{
		TextureName,
		TrailTextureName,
	}

	public enum TtPBlurParameter
	{
		Distortion,
		TrailTextureName,
	}

	public enum TtPType
	{
		Add,
		Blur,
		Alpha,
	}
}
