/*
 * Icon loader for one gimmick symbol. It keeps the GimmickData it shows, reports a 64x64 texture
 * size and loads through the shared GimmickSymbolLoadManager.
 */
using UnityEngine;

public class GimmickSymbolLoader : IconLoaderBase<GimmickSymbolLoadManager>
{
    private GimmickData gimmickData;

    public GimmickData GimmickData
    {
        get
        {
            return gimmickData;
        }
    }

    /// <summary>
    /// Stores the data before the base initialization runs.
    /// </summary>
    public void Initialize(GimmickData gimmickData, int depth)
    {
        this.gimmickData = gimmickData;
        Initialize(depth);
    }

    protected override GimmickSymbolLoadManager OnGetLoadManager()
    {
        return SingleObject<GimmickSymbolLoadManager>.instance;
    }

    protected override int OnGetTextureWidth()
    {
        return 64;
    }

    protected override int OnGetTextureHeight()
    {
        return 64;
    }
}
