/*
 * Downloads title, home, gacha, mission, league and home-background banner images that are not yet
 * cached, then stores each image in the matching ExternalData cache. A Load* method resets all
 * state, queues one entry per uncached image URL and sets isInitialized. Each Update then runs
 * three steps: start up to five requests, advance the head request coroutine, and check for
 * completion. A failed request pauses the downloader until the in-flight requests drain, then
 * calls retryCallback. RetryDownload requeues the failed entries. Once nothing is pending,
 * downloadedCallback fires and the GameObject destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;

public class BannerDownloader : SingleObject<BannerDownloader>
{
    /// <summary> 1フレームにダウンロードする量 </summary>
    private const int MULTI_DOWNLOAD_MAX = 5;
    /// <summary> 1Update処理 (1/30)毎に通信リクエスト </summary>
    private const int REQUEST_PER_FRAME = 5;

    /// <summary>
    /// Number of successful downloads allowed before Resources.UnloadUnusedAssets runs;
    /// LoadCallbackAction unloads on the 26th and then starts counting again.
    /// </summary>
    private const int ACTION_UNLOAD_COUNT = 25;

    /// <summary>
    /// IsWarningEvMissionDownload compares maxCount against this; a batch of 61 or more queued
    /// images raises the warning.
    /// </summary>
    public const int BORDER_EV_MISSION_DOWNLOAD_MAX = 60;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }

    /// <summary>
    /// Entries leave downloadBanners only when their download succeeds, so this count includes
    /// queued, running and failed images.
    /// </summary>
    public int remainCount { get { return downloadBanners.Count; } }
    /// <summary>
    /// Size of the batch right after the last Load* call; it does not shrink as downloads finish.
    /// </summary>
    public int maxCount { get { return maxDownloadBanners; } }


    public bool IsWarningEvMissionDownload { get { return maxCount > BORDER_EV_MISSION_DOWNLOAD_MAX; } }


    /// <summary>
    /// Downloading issues requests. RequestPause is set by any failure and waits for running
    /// requests to finish. Pause waits for RetryDownload.
    /// </summary>
    private enum Phase
    {
        Downloading = 0,
        RequestPause,
        Pause
    }
    private Phase phase;
    private int retryCount;
    private System.Action downloadedCallback;
    private System.Action retryCallback;
    /// <summary>
    /// Keyed by image URL; this holds every image of the batch that has not yet downloaded
    /// successfully, and its emptiness is part of the completion test.
    /// </summary>
    private Dictionary<string, BannerData> downloadBanners = new Dictionary<string, BannerData>();
    private bool isInitialized;
    /// <summary>
    /// Entries waiting for a request slot; UpdateDownload dequeues from here.
    /// </summary>
    private Queue<BannerData> downloads = new Queue<BannerData>();     //未ダウンロードJSON
    /// <summary>
    /// Entries whose request failed; RetryDownload moves them back into downloads.
    /// </summary>
    private Queue<BannerData> retryDownloads = new Queue<BannerData>();
    /// <summary>
    /// URLs with a request slot taken, counting both started requests and requests still waiting in
    /// queues; at most MULTI_DOWNLOAD_MAX are added by UpdateDownload.
    /// </summary>
    private List<string> downloadings = new List<string>();
    /// <summary>
    /// Download coroutines run one at a time by UpdateConnect, in the order UpdateDownload created
    /// them.
    /// </summary>
    private Queue<System.Collections.IEnumerator> queues = new Queue<System.Collections.IEnumerator>();
    /// <summary>
    /// Not cleared by ResetBannerDownloadStatus, so the unload cadence carries across batches.
    /// </summary>
    private int loadCount;
    private int maxDownloadBanners;
    /// <summary> 通信エラー後のリトライまでの時間 </summary>
    private float retryWaitTime;


    /// <summary>
    /// Holds either a Net.BannerData or a Net.BackgroundData in one object field. bannerType picks
    /// the kind: HomeBg means a background, and every other type means a banner.
    /// </summary>
    public class BannerData
    {
        public GameConfig.BannerType bannerType;
        private object data;

        public BannerData(GameConfig.BannerType _type, Net.BannerData bannerData)
        {
            bannerType = _type;
            data = bannerData;
        }
        public BannerData(Net.BackgroundData backgroundData)
        {
            bannerType = GameConfig.BannerType.HomeBg;
            data = backgroundData;
        }

        /// <summary>
        /// These accessors all cast the same object, so reading the accessor that does not match
        /// bannerType throws InvalidCastException.
        /// </summary>
        public Net.BannerData getBannerData { get { return (Net.BannerData)data; } }
        public Net.BannerData getNekoBaaLimitedData { get { return (Net.BannerData)data; } }
        public Net.BannerData eventMissionData { get { return (Net.BannerData)data; } }
        public Net.BannerData towerMissionData { get { return (Net.BannerData)data; } }
        public Net.BannerData trialMissionData { get { return (Net.BannerData)data; } }
        public Net.BannerData leagueData { get { return (Net.BannerData)data; } }
        public Net.BackgroundData homeBgData { get { return (Net.BackgroundData)data; } }

        public string bannerImgUrl
        {
            // Picks the URL field according to the kind held; the result is the key used in
            // downloadBanners and downloadings.
            get { return bannerType != GameConfig.BannerType.HomeBg ? getBannerData.banner_img_url : homeBgData.background_img_url; }
        }
    }

    public void Start()
    {
    }

    public void End()
    {
    }

    /// <summary>
    /// The order matters: new requests are queued first, then one coroutine step runs, then
    /// completion is checked after that step.
    /// </summary>
    public void Update()
    {
        UpdateDownload();
        UpdateConnect();
        UpdateDestroy();
    }

    /// <summary>
    /// Clears all batch state, including both callbacks, but leaves loadCount and retryWaitTime
    /// unchanged.
    /// </summary>
    void ResetBannerDownloadStatus()
    {
        phase = Phase.Downloading;
        retryCount = 0;
        downloadedCallback = null;
        retryCallback = null;
        maxDownloadBanners = 0;
        downloadBanners.Clear();
        downloads.Clear();
        retryDownloads.Clear();
        downloadings.Clear();
        queues.Clear();
    }

    /// <summary>
    /// Queues start-up banners whose banner_division, cast to a BannerType, is one of the requested
    /// types. A banner is skipped if its URL is empty, its URL is already queued, or its image is
    /// cached with a matching crc.
    /// </summary>
    void LoadBanners(params GameConfig.BannerType[] _params)
    {
        if (nm.startUpData.m_banner == null || nm.startUpData.m_banner.Count < 1)
            return;

        List<GameConfig.BannerType> bannerTypes = new List<GameConfig.BannerType>(_params);

        foreach (var banner in nm.startUpData.m_banner.Values)
        {
            // banner_division is read directly as a BannerType value.
            GameConfig.BannerType type = (GameConfig.BannerType)banner.banner_division;
            if (!bannerTypes.Exists(param => param == type))
                continue;

            GameConfig.BannerType bannerType = type;
            BannerData bannerData = new BannerData(bannerType, banner);

            // Because of the URL check, two banners sharing one image URL queue only a single
            // download, the first one met.
            if (!string.IsNullOrEmpty(banner.banner_img_url)
                && !downloadBanners.ContainsKey(banner.banner_img_url))
            {
                bool Flag = false;

                // Title, home and gacha types check the cache keyed by banner_id. Mission and
                // league types check caches keyed by the popup string. HomeBg and unlisted types
                // are never queued here.
                switch (bannerType)
                {
                    case GameConfig.BannerType.Title:
                    case GameConfig.BannerType.Home:
                    case GameConfig.BannerType.GashaBanner:
                    case GameConfig.BannerType.GashaTopBanner:
                        // ガチャも含む
                        if (!ed.banners.IsCache((uint)banner.banner_id, banner.crc))
                            Flag = true;
                        break;
                    case GameConfig.BannerType.EventMission:
                        if (!ed.eventMissionBanners.IsCache(banner.popup, banner.crc))
                            Flag = true;
                        break;
                    case GameConfig.BannerType.NekoBaaLimited:
                        if (!ed.banners.IsCache((uint)banner.banner_id, banner.crc))
                            Flag = true;
                        break;
                    case GameConfig.BannerType.TowerMission:
                        if (!ed.towerMissionBanners.IsCache(banner.popup, banner.crc))
                            Flag = true;
                        break;
                    case GameConfig.BannerType.League:
                    case GameConfig.BannerType.RtPvPChamp:
                        if (!ed.leagueBanners.IsCache(banner.popup, banner.crc))
                            Flag = true;
                        break;
                    default:
                    case GameConfig.BannerType.HomeBg:
                        break;
                }

                if (Flag)
                {
                    downloadBanners.Add(banner.banner_img_url, bannerData);
                    downloads.Enqueue(bannerData);
                }
            }
        }

        // Set after each Load call, and LoadHomeBgs sets it again after its own call, so it covers
        // both lists.
        maxDownloadBanners = downloadBanners.Count;
    }

    /// <summary>
    /// Queues at most one home background: the uncached one whose op_date..ed_date window (both
    /// ends inclusive) contains the current time, picking the smallest sort_no. If sort_no values
    /// tie, the first one met is kept, because the comparison is strict. For example, sort_no 3, 1,
    /// 1 picks the first 1.
    /// </summary>
    void LoadHomeBgs()
    {
        if (nm.startUpData.m_background == null || nm.startUpData.m_background.Count < 1)
            return;

        BackgroundData downloadData = null;

        foreach (var data in nm.startUpData.m_background.Values)
        {
            if (!string.IsNullOrEmpty(data.background_img_url) && !downloadBanners.ContainsKey(data.background_img_url))
            {
                System.DateTime now = TimeUtility.GetNow();
                if (data.op_date <= now && data.ed_date >= now)
                {
                    if (!ed.homeBgs.IsCache((uint)data.background_id, data.crc))
                    {
                        // 作業用変数とsort_noを比較
                        if (downloadData == null || downloadData.sort_no > data.sort_no)
                        {
                            // 一番小さいsort_noに入れ替え
                            downloadData = data;
                        }
                    }
                }
            }
        }

        if (downloadData != null)
        {
            BannerData bannerData = new BannerData(downloadData);
            downloadBanners.Add(downloadData.background_img_url, bannerData);
            downloads.Enqueue(bannerData);
        }

        maxDownloadBanners = downloadBanners.Count;
    }

    /// <summary>
    /// Title batch: title banners plus one home background. isInitialized stays false until queuing
    /// is done, so UpdateDestroy does not fire on a half-built batch.
    /// </summary>
    public void LoadAllTitleBanners(System.Action downloadedCallback, System.Action retryCallback)
    {
        isInitialized = false;
        ResetBannerDownloadStatus();
        this.downloadedCallback = downloadedCallback;
        this.retryCallback = retryCallback;
        LoadBanners(GameConfig.BannerType.Title);
        LoadHomeBgs();
        isInitialized = true;
    }

    public void LoadAllHomeBanners(System.Action downloadedCallback, System.Action retryCallback)
    {
        isInitialized = false;
        ResetBannerDownloadStatus();
        this.downloadedCallback = downloadedCallback;
        this.retryCallback = retryCallback;
        LoadBanners(GameConfig.BannerType.Home);
        isInitialized = true;
    }
    
    /// <summary>
    /// Counts start-up banners whose banner_division equals 2, cached or not; the result is 0 when
    /// the banner table is null.
    /// </summary>
    public int GetAllHomeBannerCount()
    {
        int count = 0;

        if (nm.startUpData.m_banner != null)
        {
            count += nm.startUpData.m_banner.Where(x=>x.Value.banner_division == 2).Count();
        }

        return count;

    }

    /// <summary>
    /// Loads only the given banner types. List.Remove drops the first HomeBg entry from the list;
    /// HomeBg would not queue through LoadBanners in any case.
    /// </summary>
    public void LoadHomeBanners(System.Action downloadedCallback, System.Action retryCallback, params GameConfig.BannerType[] _params)
    {
        isInitialized = false;
        ResetBannerDownloadStatus();
        this.downloadedCallback = downloadedCallback;
        this.retryCallback = retryCallback;
        List<GameConfig.BannerType> types = _params.ToList();
        if (_params.Where(x => x == GameConfig.BannerType.HomeBg).Any())
            types.Remove(GameConfig.BannerType.HomeBg);
        LoadBanners(types.ToArray());
        isInitialized = true;
    }

    /// <summary>
    /// Has an effect only in Pause, which is after a failure and after every running request has
    /// finished. Failed entries go back behind any that were still waiting, and the next requests
    /// wait `time` seconds.
    /// </summary>
    public void RetryDownload(float time)
    {
        if (phase == Phase.Pause)
        {
            while (retryDownloads.Count > 0)
                downloads.Enqueue(retryDownloads.Dequeue());
            ++retryCount;
            retryWaitTime = time;
            phase = Phase.Downloading;
        }
    }

    void UpdateDownload()
    {
        switch (phase)
        {
            case Phase.Downloading:
                if (retryWaitTime > 0.0f)
                {
                    // While the wait time is still positive, each frame subtracts deltaTime and
                    // starts no request.
                    retryWaitTime -= Time.deltaTime;
                    return;
                }
                break;
            case Phase.RequestPause:
                // Stays here until the last running request has reported. Only then is
                // retryCallback called, once, because the phase moves to Pause.
                if (downloadings.Count == 0)
                {
                    phase = Phase.Pause;
                    if (retryCallback != null)
                        retryCallback();
                }
                return;
            case Phase.Pause:
                return;
        }

        //リクエスト中のリストのサイズが5未満の場合、リクエスト可
        if (downloadings.Count < MULTI_DOWNLOAD_MAX)
        {
            // Fills only the free slots. For example, with 3 URLs in downloadings, up to 2 entries
            // are dequeued this frame.
            int count = MULTI_DOWNLOAD_MAX - downloadings.Count;

            while (count > 0)
            {
                //未ダウンロードJSONが0の場合、抜ける
                if (downloads.Count == 0)
                    break;

                //リスト先頭のJSON
                BannerData BannerData = downloads.Dequeue();

                //ダウンロード中リストに入れる
                downloadings.Add(BannerData.bannerImgUrl);

                Connect(DownloadBanner(BannerData));
                --count;
            }
        }
    }

    /// <summary>
    /// Each branch yields a single HttpDownLoad coroutine and then ends. Success stores the bytes
    /// in the cache for that type and removes the URL from downloadBanners and downloadings.
    /// Failure moves to RequestPause and sends the entry to retryDownloads, while its URL stays in
    /// downloadBanners.
    /// </summary>
    IEnumerator DownloadBanner(BannerData bannerData)
    {
        switch (bannerData.bannerType)
        {
            // Unlisted types are downloaded as generic banners and registered into ed.banners by
            // banner_id.
            default:
            case GameConfig.BannerType.Title:
            case GameConfig.BannerType.Home:
            case GameConfig.BannerType.GashaBanner:
            case GameConfig.BannerType.GashaTopBanner:
                yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.getBannerData.banner_img_url, new System.Action<byte[], Vector2>(
                    (bytes, size) => {
                        ed.banners.Register(bannerData.getBannerData.banner_id, bytes);
                        downloadBanners.Remove(bannerData.getBannerData.banner_img_url);
                        downloadings.Remove(bannerData.bannerImgUrl);
                        LoadCallbackAction();
                    }), new System.Action<string>(
                    (failedText) => { //失敗
                        phase = Phase.RequestPause;
                        downloadings.Remove(bannerData.bannerImgUrl);
                        retryDownloads.Enqueue(bannerData);
                    })));
                break;
            case GameConfig.BannerType.HomeBg:
                yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.homeBgData.background_img_url, new System.Action<byte[], Vector2>(
                    (bytes, size) => {
                        ed.homeBgs.Register(bannerData.homeBgData.background_id, bytes);
                        downloadBanners.Remove(bannerData.homeBgData.background_img_url);
                        downloadings.Remove(bannerData.bannerImgUrl);
                        LoadCallbackAction();
                    }), new System.Action<string>(
                    (failedText) => { //失敗
                        phase = Phase.RequestPause;
                        downloadings.Remove(bannerData.bannerImgUrl);
                        retryDownloads.Enqueue(bannerData);
                    })));
                break;
            case GameConfig.BannerType.EventMission:
                yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.eventMissionData.banner_img_url, new System.Action<byte[], Vector2>(
                    (bytes, size) => {
                        // Mission and league images are registered under their popup string rather
                        // than an id, which matches the key the load step checks.
                        string bannerPrefab = bannerData.eventMissionData.popup;
                        ed.eventMissionBanners.Register(bannerPrefab, bytes);
                        downloadBanners.Remove(bannerData.eventMissionData.banner_img_url);
                        downloadings.Remove(bannerData.bannerImgUrl);
                        LoadCallbackAction();
                    }), new System.Action<string>(
                    (failedText) => { //失敗
                        phase = Phase.RequestPause;
                        downloadings.Remove(bannerData.bannerImgUrl);
                        retryDownloads.Enqueue(bannerData);
                    })));
                break;
            case GameConfig.BannerType.NekoBaaLimited:
                yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.getNekoBaaLimitedData.banner_img_url, new System.Action<byte[], Vector2>(
                    (bytes, size) =>
                    {
                        ed.nekoBaaLimitedBanners.Register(bannerData.getNekoBaaLimitedData.banner_id, bytes);
                        downloadBanners.Remove(bannerData.getNekoBaaLimitedData.banner_img_url);
                        downloadings.Remove(bannerData.bannerImgUrl);
                        LoadCallbackAction();
                    }), new System.Action<string>(
                    (failedText) => { //失敗
                        phase = Phase.RequestPause;
                        downloadings.Remove(bannerData.bannerImgUrl);
                        retryDownloads.Enqueue(bannerData);
                    })));
                break;
            case GameConfig.BannerType.TowerMission:
                yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.towerMissionData.banner_img_url, new System.Action<byte[], Vector2>(
                    (bytes, size) => {
                        string bannerPrefab = bannerData.towerMissionData.popup;
                        ed.towerMissionBanners.Register(bannerPrefab, bytes);
                        downloadBanners.Remove(bannerData.towerMissionData.banner_img_url);
                        downloadings.Remove(bannerData.bannerImgUrl);
                        LoadCallbackAction();
                    }), new System.Action<string>(
                    (failedText) => { //失敗
                        phase = Phase.RequestPause;
                        downloadings.Remove(bannerData.bannerImgUrl);
                        retryDownloads.Enqueue(bannerData);
                    })));
                break;
            case GameConfig.BannerType.League:
            case GameConfig.BannerType.RtPvPChamp:
                yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.leagueData.banner_img_url, new System.Action<byte[], Vector2>(
                    (bytes, size) =>
                    {
                        string bannerPrefab = bannerData.leagueData.popup;
                        ed.leagueBanners.Register(bannerPrefab, bytes);
                        downloadBanners.Remove(bannerData.leagueData.banner_img_url);
                        downloadings.Remove(bannerData.bannerImgUrl);
                        LoadCallbackAction();
                    }), new System.Action<string>(
                    (failedText) => { //失敗
                        phase = Phase.RequestPause;
                        downloadings.Remove(bannerData.bannerImgUrl);
                        retryDownloads.Enqueue(bannerData);
                    })));
                break;
        }
    }

    /// <summary>
    /// Called after every successful download. The counter runs 1..25 with no action; on the 26th
    /// call it resets to 0 and unloads unused assets.
    /// </summary>
    void LoadCallbackAction()
    {
        ++loadCount;

        if (loadCount <= ACTION_UNLOAD_COUNT)
            return;
        loadCount = 0;

        Resources.UnloadUnusedAssets();
    }

    void Connect(IEnumerator queue)
    {
        queues.Enqueue(queue);
    }

    /// <summary>
    /// Only the head iterator advances, by one step per frame. DownloadBanner yields once when it
    /// starts its HTTP coroutine and ends on the next step, so a new request starts at most every
    /// other frame, even with five slots free.
    /// </summary>
    void UpdateConnect()
    {
        if (queues.Count == 0)
            return;
        if (!queues.Peek().MoveNext())
            queues.Dequeue();
    }

    /// <summary>
    /// The downloads queue is not checked here, because every queued entry is still in
    /// downloadBanners. If a Load call queues nothing, this fires on the next Update.
    /// </summary>
    void UpdateDestroy()
    {
        if (isInitialized && downloadings.Count == 0 && downloadBanners.Count == 0 && retryDownloads.Count == 0)
        {
            isInitialized = false;
            if (downloadedCallback != null)
                downloadedCallback();
            // The GameObject is destroyed right after the callback, so each downloader instance
            // handles one batch.
            Destroy(gameObject);
        }
    }
}
