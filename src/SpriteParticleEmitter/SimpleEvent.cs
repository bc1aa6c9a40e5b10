/*
 * A parameterless void delegate; the SpriteToParticlesAsset one of the same name and shape is a
 * separate type and cannot be used in its place.
 */
namespace SpriteParticleEmitter
{
	public delegate void SimpleEvent();
}
