/*
 * Shows one icon texture on a UI object by polling a load manager every frame. Initialize must run
 * first to add the UITexture. LoadIconTexture then records the image id and callback, hides the
 * texture and asks the manager to load it. Update reads the manager's state for that id and spins
 * an optional loading sprite until the state is Loaded. It requests the id again if the manager
 * reports None. On the first Loaded frame it assigns the texture, shows it and invokes the
 * callback.
 */
using UnityEngine;

/// <summary>
/// アイコン画像読み込みアベースクラス
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class IconLoaderBase<T> : MonoBehaviour where T : IconLoadManagerBase<T>
{
    UITexture texture;
    UISprite loadingSprite;
    int imageId;
    /// <summary>
    /// Set once the texture for the current id has been applied, so Update applies it and fires the
    /// callback only once per LoadIconTexture call.
    /// </summary>
    bool isSetted;
    System.Action loadedCallback;

    /// <summary>
    /// 管理クラス取得
    /// </summary>
    /// <returns></returns>
    protected abstract T OnGetLoadManager();

    /// <summary>
    /// テクスチャ幅取得
    /// </summary>
    /// <returns></returns>
    protected abstract int OnGetTextureWidth();

    /// <summary>
    /// テクスチャ高さ取得
    /// </summary>
    /// <returns></returns>
    protected abstract int OnGetTextureHeight();

    public UITexture Texture
    {
        get { return this.texture; }
    }

    /// <summary>
    /// ローディングアイコンをセットする
    /// </summary>
    /// <param name="sprite"></param>
    protected void SetLoadingSprite(UISprite sprite)
    {
        this.loadingSprite = sprite;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        imageId = 0;
        isSetted = false;
        loadedCallback = null;
    }

    /// <summary>
    /// 破棄
    /// </summary>
    private void OnDestory()
    {
        if (this.texture != null)
        {
            this.texture.mainTexture = null;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        T manager = this.OnGetLoadManager();
        var imageState = manager.GetState(this.imageId);

        if (this.loadingSprite != null)
        {
            if (imageState == IconLoadManagerBase<T>.State.Loaded)
            {
                if (this.loadingSprite.isActiveAndEnabled)
                {
                    this.loadingSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!this.loadingSprite.isActiveAndEnabled)
                {
                    this.loadingSprite.gameObject.SetActive(true);
                }

                Vector3 ea = this.loadingSprite.transform.localEulerAngles;
                // Subtracting deltaTime times 360 turns the sprite one full turn per second; at 60
                // fps each frame rotates it 6 degrees.
                this.loadingSprite.transform.localEulerAngles = new Vector3(ea.x, ea.y, ea.z - Time.deltaTime * 360.0f);
            }
        }

        switch (imageState)
        {
            case IconLoadManagerBase<T>.State.None:
                // An id of 0 or less is never requested. A positive id whose state has fallen back
                // to None, for example after the manager cleared its caches, is requested again.
                if (!isSetted && this.imageId > 0)
                {
                    T manage = this.OnGetLoadManager();
                    manage.LoadRequest(this.imageId);
                }
                break;
            case IconLoadManagerBase<T>.State.Loading:
                break;
            case IconLoadManagerBase<T>.State.Loaded:
                if (!isSetted)
                {
                    isSetted = true;
                    if (this.texture != null)
                    {
                        T manage = this.OnGetLoadManager();
                        this.texture.mainTexture = manage.GetTexture(imageId);
                        this.texture.enabled = true;
                    }

                    if (this.loadedCallback != null)
                    {
                        this.loadedCallback.Invoke();
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="depth"></param>
    public void Initialize(int depth)
    {
        // The UITexture is added to this object rather than looked up, and the subclass supplies
        // its width and height.
        this.texture = gameObject.AddComponent<UITexture>();
        this.texture.width = this.OnGetTextureWidth();
        this.texture.height = this.OnGetTextureHeight();
        this.texture.depth = depth;
    }

    /// <summary>
    /// テクスチャをロードする
    /// </summary>
    /// <param name="imageId"></param>
    /// <param name="callback"></param>
    public void LoadIconTexture(int imageId, System.Action callback)
    {
        // Before Initialize there is no texture, so the call returns without storing the id or
        // invoking the callback.
        if (this.texture == null)
        {
            return;
        }

        // Ids of 0 or less mean no icon: the texture stays hidden and the callback runs at once
        // instead of waiting for Update.
        if (imageId <= 0)
        {
            this.imageId = imageId;
            this.texture.enabled = false;
            callback.Invoke();
        }
        else
        {
            this.imageId = imageId;
            this.isSetted = false;
            this.loadedCallback = callback;
            // The texture stays hidden until Update sees Loaded, so the previously assigned
            // texture is not shown while the new one loads.
            this.texture.enabled = false;

            T manager = this.OnGetLoadManager();
            manager.LoadRequest(imageId);
        }
    }
}
