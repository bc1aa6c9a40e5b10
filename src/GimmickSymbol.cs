/*
 * Gimmick icon drawn at 64x64 by a UITexture added in Initialize. Its image comes from the shared
 * gimmick texture combiner, and SetEnable tints it white or gray.
 */
using UnityEngine;

public class GimmickSymbol : TextureCombinerCommon
{
    public GimmickData gimmickData;

    public void Initialize(uint _imageId, int depth)
    {
        texture = base.gameObject.AddComponent<UITexture>();
        texture.width = 64;
        texture.height = 64;
        textureCombiner = ed.rm.gimmickSymbolTextureCombiner;
        base.Initialize(_imageId);
        SetDepth(depth);
    }

    public void SetEnable(bool isEnable)
    {
        SetColor(isEnable ? Color.white : Color.gray);
    }
}
