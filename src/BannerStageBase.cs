/*
 * Shows one banner cut from a shared texture atlas. A subclass sets textureCombiner first, then
 * Initialize picks the material and UV rectangle for the image id and resets the tint to white.
 */
using UnityEngine;

public class BannerStageBase : MonoBehaviour
{
    public UITexture texture;
    protected TextureCombiner textureCombiner;
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    public virtual void Initialize(uint _imageId)
    {
        SetUV(_imageId);
        SetColor(Color.white);
    }

    public void SetColor(Color _color)
    {
        texture.color = _color;
    }

    public void SetDepth(int _depth)
    {
        texture.depth = _depth;
    }

    protected void SetMaterial(uint _imageId)
    {
        texture.material = textureCombiner.GetMaterial(_imageId);
    }

    protected void SetUV(uint _imageId)
    {
        if(!texture)
        {
            return;
        }
        
        // An id of 0 or a missing texture leaves the widget unchanged.
        if(_imageId < 1)
        {
            return;
        }

        SetMaterial(_imageId);

        texture.alpha = _imageId < 1 ? 0.0f : 1.0f;

        Vector2 uv = textureCombiner.GetUV(_imageId);
        int w = textureCombiner.contentsWidth;
        int h = textureCombiner.contentsHeight;
        float invW = textureCombiner.atlasInvWidth;
        float invH = textureCombiner.atlasInvHeight;

        // The rect size is the content size as a fraction of the atlas: 512 wide with
        // atlasInvWidth 1/2048 gives 0.25.
        texture.uvRect = new Rect(uv.x, uv.y, w * invW, h * invH);
    }
}
