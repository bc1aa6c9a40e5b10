/*
 * Builds one banner in the gacha roll list, with an optional category title. Initialize fills the
 * texture from the banner cache, or from a blank 64 by 64 texture when the image is not cached. It
 * sizes the background and frame from the texture and records an offset from the adviser's item
 * size. A click reports the stored index through the callback given to Initialize.
 */
using System;
using UnityEngine;

public class BannerGashaBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public Net.BannerData data;
    public UILabel title;
    public UISprite titleBG;
    public UISprite frame;
    public UISprite bg;

    public bool isInitialize { get; private set; }
    
    private GashaBannerRollListAdviser rollListAdviser; // 親
    public float maxInv;
    private float range;
    private Vector3 _pos;
    private float _from;
    private float _rate;
    private Transform _transform;
    private UIDragScrollView view;

    public Action<int> callback;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }

    public void Initialize(GashaBannerRollListAdviser _rollListAdviser, uint _gashaType, Net.BannerData _bannerData, int _index, Action<int> _callback)
    {
        data = _bannerData;
        callback = _callback;
        // An uncached image does not remove the slot: it gets a blank texture and no title, and it
        // stays draggable.
        if (!ed.banners.IsCache((uint)data.banner_id))
        {
            index = _index;
            Texture2D blankTexture = new Texture2D(64, 64);
            uiTexture.mainTexture = blankTexture;
            uiTexture.material = ResourceManager.CreateMaterial(blankTexture);
            uiTexture.width = 264;
            uiTexture.height = 85;

            titleBG.gameObject.SetActive(false);
            title.text = string.Empty;
            gameObject.AddComponent<UIDragScrollView>();
        }
        else
        {
            index = _index;
            Texture2D tex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tex;
            uiTexture.material = ResourceManager.CreateMaterial(tex);
            uiTexture.width = 264;
            uiTexture.height = 85;

            // The title shows only when the gasha type is a valid index into the name list and
            // that entry is non-empty; otherwise the title sprite is hidden.
            if (ed.playerParamInfo.GashaCategoryNameLangId.Count > (int)_gashaType &&
                !string.IsNullOrEmpty(ed.playerParamInfo.GashaCategoryNameLangId[(int)_gashaType]))
            {
                titleBG.gameObject.SetActive(true);
                title.text = ed.GetLanguageData(ed.playerParamInfo.GashaCategoryNameLangId[(int)_gashaType]);
            }
            else
            {
                titleBG.gameObject.SetActive(false);
                title.text = string.Empty;
            }
            gameObject.AddComponent<UIDragScrollView>();
        }

        // The borders follow the texture size: 264 by 85 gives a 282 by 103 background and a 298
        // by 117 frame.
        bg.width = uiTexture.width + 18;
        bg.height = uiTexture.height + 18;
        frame.width = uiTexture.width + 34;
        frame.height = uiTexture.height + 32;

        _transform = transform;
        rollListAdviser = _rollListAdviser;
        range = rollListAdviser.itemSize;
        // With itemSize 300 and index 2, _from is the adviser's x position minus 600.
        _from = rollListAdviser.transform.localPosition.x - ((float)index * rollListAdviser.itemSize);

        isInitialize = true;
    }

    public void SetRate(int num)
    {
        // _rate is the inverse of num item widths, so itemSize 300 and num 2 give 1/600.
        _rate = 1f / (range * num);
    }

    private void Update()
    {
    }

    public void SetGashaBannerFrame(bool _enabled)
    {
        frame.enabled = _enabled;
    }

    public void OnClickGashaBanner()
    {
        if (callback != null)
        {
            callback.Invoke(this.index);
        }
    }
}
