/*
 * Caches icon textures by image id and loads them through a request queue that is drained a few
 * entries per frame; subclasses supply the loading coroutine and the per-frame limit. LoadRequest
 * queues an id only while GetState reports None. Update dequeues up to OnMaxUpdateQueue entries
 * each frame and hands them to LoadTexture, which records the id as loading and starts the
 * subclass coroutine. The coroutine's callback stores the texture and removes the id from the
 * loading list, so GetState moves from Loading to Loaded. Awake creates the texture dictionary,
 * loading list and queue, and every other method shares them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// アイコン画像読み込みマネージャのベースクラス
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class IconLoadManagerBase<T> : SingleObject<T> where T : IconLoadManagerBase<T>
{
    /// <summary>
    /// GetState reports Loaded when this dictionary holds a non-null entry for the id.
    /// </summary>
    private Dictionary<int, UnityEngine.Texture2D> textures;
    /// <summary>
    /// Ids whose coroutine has started but has not yet delivered a texture.
    /// </summary>
    private List<int> loadings;
    /// <summary>
    /// Requests that have not started yet; GetState counts their ids as Loading.
    /// </summary>
    private Queue<IconLoadQueue> queue;

    /// <summary>
    /// 何回FPSするか（多くなれば一気に読み込み量は増えるがパフォーマンス的には落ちる）
    /// </summary>
    /// <returns></returns>
    protected abstract int OnMaxUpdateQueue();

    /// <summary>
    /// テクスチャ読み込みコルーチン
    /// </summary>
    /// <param name="imageId"></param>
    /// <param name="succeeded"></param>
    /// <returns></returns>
    protected abstract IEnumerator OnLoadTextureCoroutine(int imageId, bool isKeep, System.Action<UnityEngine.Texture2D> succeeded);

    /// <summary>
    /// 管理別テクスチャ読み込みステータス
    /// </summary>
    public enum State
    {
        None = 0,
        Loading,
        Loaded,
    }

    public class IconLoadQueue
    {
        public int imageId;

        public IconLoadQueue()
        {

        }

        public IconLoadQueue(int _imageId)
        {
            this.imageId = _imageId;
        }
    }

    /// <summary>
    /// 読み込みパラメータ
    /// </summary>
    private class LoadParam
    {
        public int imageId;
        public System.Action loadedCallback;

        public LoadParam()
        {

        }

        public LoadParam(int imageId, System.Action callback)
        {
            this.imageId = imageId;
            this.loadedCallback = callback;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        this.textures = new Dictionary<int, UnityEngine.Texture2D>();
        this.loadings = new List<int>();
        this.queue = new Queue<IconLoadQueue>();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // The limit is read again on each pass, so with a limit of 3 and 5 queued ids, three start
        // this frame and two wait for the next. Dequeue runs before LoadTexture so the removed
        // entry no longer makes GetState return Loading, which would make LoadTexture skip the id.
        for(int i = 0; i < this.OnMaxUpdateQueue(); i++)
        { 
            if( this.queue.Any() )
            {
                var q = queue.Dequeue();
                this.LoadTexture(q.imageId);
            }
        }    
    }

    /// <summary>
    /// 状態取得
    /// </summary>
    /// <param name="imageId"></param>
    /// <returns></returns>
    public State GetState(int imageId)
    {
        // The checks run in this order: cached texture, then started loads, then queued requests.
        // An id that is both cached and queued therefore reads as Loaded.
        if (GetTexture(imageId) != null)
        {
            return State.Loaded;
        }
        else if (this.loadings.Contains(imageId))
        {
            return State.Loading;
        }else if (this.queue.Any(q => q.imageId == imageId))
        {
            return State.Loading;
        }

        return State.None;
    }

    /// <summary>
    /// 読み込みリクエスト
    /// </summary>
    /// <param name="imageId"></param>
    public void LoadRequest(int imageId)
    {
        // Only ids in state None are queued; ids queued but not yet started read as Loading.
        if( GetState(imageId) == State.None )
        {
            this.queue.Enqueue(new IconLoadQueue( imageId) );
        }
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    /// <param name="imageId"></param>
    public void LoadTexture(int imageId)
    {
        switch (GetState(imageId))
        {
            case State.None:

                // The id is added before the coroutine starts, so a repeated call for the same id
                // sees Loading and does nothing.
                this.loadings.Add(imageId);
                StartCoroutine(this.OnLoadTextureCoroutine(imageId, true, (UnityEngine.Texture2D Texture) =>
                {
                    // SetTexture keeps the first texture stored for an id and ignores any later
                    // one.
                    this.SetTexture(imageId, Texture);

                    if (loadings.Contains(imageId))
                    {
                        this.loadings.Remove(imageId);
                    }
                }));
                break;
            case State.Loading:
                break;
            case State.Loaded:
                break;
        }
    }

    /// <summary>
    /// テクスチャ取得
    /// </summary>
    /// <param name="imageId"></param>
    /// <returns></returns>
    public UnityEngine.Texture2D GetTexture(int imageId)
    {
        UnityEngine.Texture2D texture;
        // A missing id gives null, which GetState treats as not loaded.
        return this.textures.TryGetValue(imageId, out texture) ? texture : null;
    }

    /// <summary>
    /// セット
    /// </summary>
    /// <param name="imageId"></param>
    /// <param name="texture"></param>
    private void SetTexture(int imageId, UnityEngine.Texture2D texture)
    {
        if (!this.textures.ContainsKey(imageId))
        {
            this.textures.Add(imageId, texture);
        }
    }

    /// <summary>
    /// テクスチャ全削除
    /// </summary>
    public void DestoryTextures()
    {
        // Coroutines are stopped first so that no in-flight callback can store a texture after the
        // caches are cleared.
        this.StopAllCoroutines();
        this.loadings.Clear();
        this.queue.Clear();
        this.textures.Clear();
    }

    /// <summary>
    /// キューの読み込みリクエストをキャンセル
    /// </summary>
    /// <param name="imageIds"></param>
    public void CancelLoadRequest( List<int> imageIds)
    {
        if( this.queue.Any() )
        { 
            Queue<IconLoadQueue> newQueue = new Queue<IconLoadQueue>();
            foreach( var loadRequest in queue )
            {
                if(imageIds.Contains(loadRequest.imageId))
                { 
                    if(!newQueue.Contains(loadRequest))
                    { 
                        newQueue.Enqueue(loadRequest);
                    }
                }
            }

            queue = newQueue;
        }       
    }
}
