/*
 * Sets the story atlas before the base setup reads it, then draws at depth 20.
 */
using UnityEngine;

public class BannerStoryStageBase : BannerStageBase
{
    public void Initialize(uint _imageId)
    {
        textureCombiner = ed.rm.stageBannerStoryTextureCombiner;
        base.Initialize(_imageId);
        SetDepth(20);
    }
}
