/*
 * Shows one banner in the home roll list and scales and dims it each frame from the scroll
 * position. Initialize loads the cached image and records the offset for this index, and SetRate
 * sets the scale of the scroll distance. Update turns that distance into a sine-shaped size. A
 * click passes the banner data to the UI manager.
 */
using UnityEngine;

public class BannerHomeBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public UISprite frame;
    public UISprite bg;
    public Net.BannerData data;
    
    public bool isInitialize { get; private set; }
    
    private HomeBannerRollListAdviser rollListAdviser; // 親
    public float maxInv;
    private float range;
    private Vector3 _pos;
    private float _from;
    private float _rate;
    private Transform _transform;
    private UIDragScrollView view;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }

    public void Initialize(HomeBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index)
    {
        data = _bannerData;
        if (!ed.banners.IsCache((uint)data.banner_id))
        {
            // Destroy takes effect at the end of the frame, so the setup below still runs for an
            // uncached banner.
            DestroyObject(gameObject);
        }
        else
        {
            index = _index;
            Texture2D tex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tex;
            uiTexture.material = ResourceManager.CreateMaterial(tex);
            uiTexture.width = 490;
            uiTexture.height = 110;

            gameObject.AddComponent<UIDragScrollView>();
        }

        _transform = transform;
        rollListAdviser = _rollListAdviser;
        range = rollListAdviser.itemSize;
        _from = rollListAdviser.transform.localPosition.x - ((float)index * rollListAdviser.itemSize);
        isInitialize = true;
    }

	public void SetRate(int num)
	{
		// Until this runs _rate is 0, so Update computes rate 0 and shows the banner at full size.
		_rate = 1f / ( range * num );
	}

    private void Update()
    {
        if (!isInitialize)
        {
            return;
        }
        
        Vector3 _pos = rollListAdviser.scrollView.localPosition;
        // Trace: with _rate 1/1000, scrolling 500 past _from gives rate 0.5, sin(π/2) = 1 and r =
        // 0.6, which is clamped to scale 0.7 and tinted gray. At an offset of 0, r = 1 and the
        // colour is white.
        float rate = (_pos.x - _from) * _rate;
        float f = Mathf.Sin(rate * Mathf.PI);
        float r = 1 - Mathf.Abs(f * 0.4f);
        _transform.localScale = r >= 0.7f ? new Vector3(r, r, 1) : new Vector3(0.7f, 0.7f, 1);
        // Full colour needs r of at least 0.85, that is |sin| of at most 0.375.
        uiTexture.color = r >= 0.85f ? Color.white : Color.gray;
        frame.color = r >= 0.85f ? Color.white : Color.gray;
        bg.color = r >= 0.85f ? Color.white : Color.gray;
    }

    public void OnClickHomeBanner()
    {
        um.OnClickHomeBanner(data);
    }
}
