/// <summary>
/// The story stage banner of the bonus stage list, cut from the story banner atlas.
/// </summary>
public class TCharaStageBanner : BannerStageBase
{
	public override void Initialize(uint _imageId)
	{
		textureCombiner = ed.rm.stageBannerStoryTextureCombiner;
		base.Initialize(_imageId);
	}
}
