/*
 * Shows one image from a combined atlas on a UITexture by taking its material and UV offset from
 * the protected textureCombiner, which must be set before SetUV runs. Initialize applies the image
 * and resets the color to white.
 */
using UnityEngine;

public class TextureCombinerCommon : MonoBehaviour
{
    public UITexture    texture;        // 貼り付けるUV

    protected TextureCombiner textureCombiner;

    public ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    public virtual void Initialize(uint _imageId)
    {
        this.SetUV(_imageId);
        this.SetColor(Color.white);
    }

    public void SetColor(Color _color)
    {
        this.texture.color = _color;
    }

    public void SetDepth(int _depth)
    {
        this.texture.depth = _depth;
    }

    protected void SetMaterial(uint _imageId)
    {
        this.texture.material = this.textureCombiner.GetMaterial(_imageId);
    }

    protected void SetUV(uint _imageId)
    {
        if (!this.texture)
        {
            return;
        }

        // Image id 0 leaves the texture unchanged, so the alpha line below always sets 1.
        if (_imageId < 1)
        {
            return;
        }

        this.SetMaterial(_imageId);
        this.texture.alpha = _imageId < 1 ? 0 : 1;
        var _uv = this.textureCombiner.GetUV(_imageId);
        var _contentsWidth = this.textureCombiner.contentsWidth;
        var _contentsHeight = this.textureCombiner.contentsHeight;
        var _atlasInvWidth = this.textureCombiner.atlasInvWidth;
        var _atlasInvHeight = this.textureCombiner.atlasInvHeight;

        // Width and height are the content size times the atlas inverse size; 128 pixels with an
        // inverse of 1/1024 give 0.125.
        this.texture.uvRect = new Rect( _uv.x, _uv.y, _contentsWidth * _atlasInvWidth, _contentsHeight * _atlasInvHeight );
    }

}
