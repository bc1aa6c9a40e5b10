/*
 * Shows one downloaded home banner inside a swap list and passes touch input on to that list.
 * Initialize must run first: it stores the banner data and the list, and drops the object when the
 * image is not cached. A click sends the stored data to the UI manager, the event banner click
 * only plays the select sound, and press and drag events go to the list adviser.
 */
using UnityEngine;

public class BannerEventHomeBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public UISprite frame;
    public UISprite bg;
    public Net.BannerData data;
    public HomeBannerSwapListAdviser bannerSwap;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }

    public void Initialize(Net.BannerData _bannerData, int _index, HomeBannerSwapListAdviser swapList)
    {
        data = _bannerData;
        bannerSwap = swapList;

        // Without a cached image the object is destroyed and the method returns before index or
        // the texture are set.
        if (!ed.banners.IsCache((uint)data.banner_id))
        {
            DestroyObject(gameObject);
            return;
        }

        index = _index;
        Texture2D tex = ed.banners[data.banner_id];
        uiTexture.mainTexture = tex;
        uiTexture.material = ResourceManager.CreateMaterial(tex);
        // The widget takes the texture's own pixel size.
        uiTexture.width = tex.width;
        uiTexture.height = tex.height;
        uiTexture.transform.localPosition = new Vector3(-6f, 8f);

        // Added so that drags starting on this banner also scroll the enclosing scroll view.
        gameObject.AddComponent<UIDragScrollView>();
    }

    private void Update()
    {
    }

    public void OnClickHomeBanner()
    {
        um.OnClickHomeBanner(data);
    }

    public void OnclickHomeEventBanner()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    // BANNER STOP SCROLL
    public void OnPress(bool isDown)
    {
        if (bannerSwap != null)
        {
            bannerSwap.OnPress(isDown);
        }
    }

    // BANNER DRAG SCROLL
    public void OnDrag(Vector2 delta)
    {
        if (bannerSwap != null)
        {
            bannerSwap.Drag();
        }
    }
}
