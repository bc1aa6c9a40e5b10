/*
 * Shows one banner in the title roll list, drawn at 374 by 87 from the cached image. Each frame
 * Update scales the item from the scroll position, and only the texture is tinted. A click passes
 * the banner data to the UI manager.
 */
using UnityEngine;

public class BannerTitleBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public Net.BannerData data;
    
    public bool isInitialize { get; private set; }
    
    private TitleBannerRollListAdviser rollListAdviser;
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

    public void Initialize(TitleBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index)
    {
        data = _bannerData;
        if (!ed.banners.IsCache((uint)data.banner_id))
        {
            // Destroy is deferred to the end of the frame, so the fields below are still set and
            // isInitialize becomes true.
            DestroyObject(gameObject);
        }
        else
        {
            index = _index;
            Texture2D tex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tex;
            uiTexture.material = ResourceManager.CreateMaterial(tex);
            uiTexture.width = 374;
            uiTexture.height = 87;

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
		// Must be called for the scale to vary; with _rate 0 the banner stays at full size.
		_rate = 1f / ( range * num );
	}

    private void Update()
    {
        if (!isInitialize)
        {
            return;
        }
        
        Vector3 _pos = rollListAdviser.scrollView.localPosition;
        // Example: _rate 1/800 and an offset of 200 give rate 0.25, sin(π/4) ≈ 0.707 and r ≈ 0.72,
        // so the scale is 0.72 and the tint is gray because r is under 0.85.
        float rate = (_pos.x - _from) * _rate;
        float f = Mathf.Sin(rate * Mathf.PI);
        float r = 1 - Mathf.Abs(f * 0.4f);
        _transform.localScale = r >= 0.7f ? new Vector3(r, r, 1) : new Vector3(0.7f, 0.7f, 1);
        uiTexture.color = r >= 0.85f ? Color.white : Color.gray;
    }

    public void OnClickHomeBanner()
    {
        um.OnClickHomeBanner(data);
    }
}
