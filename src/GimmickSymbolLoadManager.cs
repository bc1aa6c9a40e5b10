/*
 * Load manager for gimmick symbol icons. It loads each texture through ABRManager and gives the
 * base class 3 as its update queue limit.
 */
using System;
using System.Collections;
using AssetBundleResource;
using UnityEngine;

public class GimmickSymbolLoadManager : IconLoadManagerBase<GimmickSymbolLoadManager>
{
    protected override int OnMaxUpdateQueue()
    {
        return 3;
    }

    protected override IEnumerator OnLoadTextureCoroutine(int imageId, bool isKeep, Action<Texture2D> succeeded)
    {
        return SingleObject<ABRManager>.instance.LoadGimmickSymbolTextureCoroutine(imageId, isKeep, succeeded);
    }
}
