/*
 * Loads the data bundled in the app's streaming assets for a built-in game session and swaps it
 * into the player's state. On the first-play path, each entry of the network manager's asset
 * bundle list is matched against keyword lists and queued with a setter on ExternalData; Update
 * then drives an optional cache check and afterwards the queued load. When that load ends, the
 * unit list is read from the bundled files unless a CRC list is already held. Separate coroutines
 * read the bundled CRC list and asset bundle list into inAppGameCaches and inAppGameAssetBundles,
 * which LoadLocalDataList combines to copy each bundle into the cache. SetInAppGameData must run
 * before SetUpInAppGame, which points stage, mission, team, characters and friends in ExternalData
 * at the in-app data, and RevertMasterAssetBundleList later restores the saved team and
 * characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;
using Net;
using UnityEngine;
using UserCaching;

/// <summary>
/// One shared instance, reached through SingleObject; its coroutines and Update carry every load
/// below across frames, and each file load ends by clearing a flag that the calling coroutine polls
/// once per frame.
/// </summary>
public class InAppGameManager : SingleObject<InAppGameManager> {

	public WWW www {
		get { return _www; }
		set { _www = value; }
	}
	public UnityEngine.Networking.UnityWebRequest Request {
		get { return _request; }
		set { _request = value; }
	}

	private WWW _www = null;
	private UnityEngine.Networking.UnityWebRequest _request = null;

	private List<AssetBundleAssetData> loadList = new List<AssetBundleAssetData>();
	/// <summary>
	/// Parsed CRC list of the bundled files; it is replaced only when a CRC list read succeeds, and
	/// its bundleVersion tells ABRLoadUpdate whether the unit list still has to be read.
	/// </summary>
	private AssetBundleCaches inAppGameCaches = new AssetBundleCaches();
	/// <summary>
	/// Copies of the bundled asset bundle list, refilled by LoadAssetBundleList and read by
	/// LoadLocalDataList.
	/// </summary>
	private List<AssetBundleAssetData> inAppGameAssetBundles = new List<AssetBundleAssetData>();

	// ゲームから返ってきてたデータ
	private InAppGameData inAppGameData = null;

	// 変更前チームデータ
	private TeamData teamData;
	// 変更前ユーザーキャラクラス
	private UserCharaData userCharaData;

	/// <summary>
	/// ed and nm are looked up on every access instead of being stored.
	/// </summary>
	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	private NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }

	// .Ctors
	public InAppGameManager() {

		#region Initialize load settings

		// キャッシュ確認リスト
		cacheParams.Add(new List<string> { "battleatlas" });
		// Field initializers run before this body, so cacheParams already exists here even though
		// it is declared further down; each inner list is one keyword set for
		// ABRManager.IsContainedAssetBundlePath.
		cacheParams.Add(new List<string> { "thumbnaillist" });
		cacheParams.Add(new List<string> { "uxsprite/system" });

		#endregion
	}

	/// <summary>
	/// Time budget per frame while building the load list: 1/50 s, that is 0.02 s or 20 ms.
	/// </summary>
	private const float DATALOAD_LIST_TASK_PROC_TIME = 1.0f / 50.0f;

	#region Update

	void Start () {
	
	}

	/// <summary>
	/// Checks the cache for the bundles picked by TrimCacheCheckAssetBundle; isABRCacheCheck stays
	/// true for as long as Update must keep driving it.
	/// </summary>
	private readonly ABRCache cache = new ABRCache();
	private bool isABRCacheCheck = false;

	/// <summary>キャッシュ確認リスト</summary>
	private readonly List<List<string>> cacheParams = new List<List<string>>();

	/// <summary>
	/// The cache check has priority: the queued load only advances in frames where no check is
	/// running, so loading waits until cache.Update reports completion.
	/// </summary>
	void Update () {
		if (!isABRCacheCheck && !isABRLoad)
			return;
		
		if (isABRCacheCheck)
			ABRCacheChecUpdate();
		else if (isABRLoad)
			ABRLoadUpdate();
	}

	/// <summary>
	/// AssetBundleResourceのキャッシュ確認リストの更新を行なう。
	/// </summary>
	private void ABRCacheChecUpdate()
	{
		// cache.Update returns true once finished, which clears the flag and hands later frames to
		// ABRLoadUpdate.
		isABRCacheCheck = !cache.Update();

		if (isABRCacheCheck)
			return;
	}

	#endregion

	#region Load settings

	/// <summary>
	/// Runs the LoadParam queue built by SetFirstPlayDataLoadListTask; isABRLoad becomes true only
	/// after the whole queue has been handed over.
	/// </summary>
	private readonly ABRLoad load = new ABRLoad();
	private bool isABRLoad = false;
	/// <summary>
	/// Set by LoadFirstPlayMasterData and consumed once by CallLoadCallback.
	/// </summary>
	private Action loadCallback = null;
	private List<LoadParam> loadParams = new List<LoadParam>();

	/// <summary>
	/// AssetBundleResourceのロードリストの更新を行なう。
	/// </summary>
	private void ABRLoadUpdate()
	{
		// Same pattern as the cache check: load.Update returns true when done, and the code below
		// runs in that frame only.
		isABRLoad = !load.Update();

		if (isABRLoad)
			return;

		// When no CRC list is held yet, LoadUnits reads the unit list from the bundled files,
		// storing the CRC list it reads, before the callback fires.
		bool isLoaded = IsLoadedLocalResources();
		if (isLoaded)
		{
			// ユニット情報を読み込まない(既にある)　コールバック直呼び
			CallLoadCallback();
		}
		else
		{
			// ユニット情報を新規で読み込む 終わったらコールバック呼ぶ
			StartCoroutine(LoadUnits(() =>
				{
					CallLoadCallback();
				}));
		}

	}

	/// <summary>
	/// ロード終了時の汎用コールバック
	/// </summary>
	private void CallLoadCallback()
	{
		// Runs the stored callback at most once; afterwards the field stays null until
		// LoadFirstPlayMasterData sets a new one.
		if (loadCallback != null)
		{
			loadCallback();
			loadCallback = null;
		}
	}

	#endregion

	/// <summary>
	/// ローカルの情報が読み込み済みか
	/// </summary>
	private bool IsLoadedLocalResources()
	{
		// A bundleVersion above zero is taken to mean the bundled CRC list has been read, because
		// LoadCRCList and LoadUnits replace inAppGameCaches only on success.
		return inAppGameCaches.bundleVersion > 0;
	}

	/// <summary>
	/// 最初にプレイした時のマスターデータを読み込む
	/// </summary>
	/// <param name="callback"></param>
	public void LoadFirstPlayMasterData(Action callback)
	{
		// Stored first because ABRLoadUpdate calls it frames later, after both the cache check and
		// the load have finished.
		loadCallback = callback;
		// Only bundles whose paths match a cacheParams keyword set are cache-checked; the result
		// passed to this callback decides whether Update runs the check at all.
		cache.Cache(TrimCacheCheckAssetBundle(nm.asset_bundle_list), (bool result) =>
		{
			isABRCacheCheck = result;
		});

		// The walk gets its own list, so adding or removing items in nm.asset_bundle_list while it
		// spans several frames does not disturb its foreach.
		List<AssetBundleAssetData> list = new List<AssetBundleAssetData>();
		list.AddRange(nm.asset_bundle_list);
		StartCoroutine(SetFirstPlayDataLoadListTask(list));
	}

	/// <summary>
	/// キャッシュ確認リストに含まれるAssetBundleだけを取り出す
	/// </summary>
	private List<AssetBundleAssetData> TrimCacheCheckAssetBundle(List<AssetBundleAssetData> list)
	{
		List<AssetBundleAssetData> trimmed = new List<AssetBundleAssetData>();
		// An entry is kept as soon as any keyword set matches its path; the break skips the
		// remaining sets, so each entry is added at most once, and empty input gives an empty
		// list.
		foreach (var data in list)
		{
			bool isContained = false;
			foreach (var words in cacheParams)
			{
				if (ABRManager.IsContainedAssetBundlePath(data.asset_path, words))
				{
					isContained = true;
					break;
				}
			}
			if (isContained)
			{
				trimmed.Add(data);
			}
		}
		return trimmed;
	}

	/// <summary>
	/// 初回プレイ用のロードリストを作成する。一定時間を超えたら次のフレームへ回す。
	/// </summary>
	private IEnumerator SetFirstPlayDataLoadListTask(List<AssetBundleAssetData> loadList)
	{
		// 設定後すぐに終了を通知するコールバックを作る
		Func<Action<ExternalData, UnityEngine.Object>, LoadCallback> setAndFinish = set => (external, asset, finished, assetData) =>
		{
			set(external, asset);
			// finished is called straight after the setter, so the load treats these assets as
			// done once the setter returns; SetUnitList, SetEnemyUnitList, SetUnitLeagueDataList,
			// SetAIData and SetMissionInfos are handed finished themselves instead.
			finished();
		};

		// With the 0.02 s budget, a walk started at 10.000 s may run until 10.020 s before
		// yielding a frame, and the next frame gets a fresh budget.
		float limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
		// loadList here is the parameter, which hides the field of the same name.
		foreach (var data in loadList)
		{
			// The || chain stops at the first param list that matches, so each entry is queued at
			// most once and with the first matching setter only; if keyword sets overlap, the
			// order of the chain decides which setter wins.
			bool isAdded =
				AddLoadParam(data, ABRParams.unitListBinParams, (external, asset, finished, assetData) => external.SetUnitList(asset, true, finished))
				|| AddLoadParam(data, ABRParams.enemyUnitListBinParams, (external, asset, finished, assetData) => external.SetEnemyUnitList(asset, true, finished))
				|| AddLoadParam(data, ABRParams.skillListBinParams, setAndFinish((external, asset) => external.SetSkillList(asset, true)))
				|| AddLoadParam(data, ABRParams.passiveSkillListBinParams, setAndFinish((external, asset) => external.SetPassiveSkillList(asset, true)))
				|| AddLoadParam(data, ABRParams.buddySkillListBinParams, setAndFinish((external, asset) => external.SetBuddySkillList(asset, true)))
				|| AddLoadParam(data, ABRParams.fieldSkillListBinParams, setAndFinish((external, asset) => external.SetFieldSkillList(asset, true)))
				|| AddLoadParam(data, ABRParams.abilitySkillListBinParams, setAndFinish((external, asset) => external.SetAbilityList(asset, true)))
				|| AddLoadParam(data, ABRParams.unitLeagueListBinParams, (external, asset, finished, assetData) => external.SetUnitLeagueDataList(asset, true, finished))
				|| AddLoadParam(data, ABRParams.unitTypeListBinParams, setAndFinish((external, asset) => external.SetUnitTypeList(asset, true)))
				|| AddLoadParam(data, ABRParams.connectSkillBinParams, setAndFinish((external, asset) => external.SetConnectSkillList(asset, true)))
				|| AddLoadParam(data, ABRParams.bossListParams, setAndFinish((external, asset) => external.SetBossList(asset)))
				|| AddLoadParam(data, ABRParams.circleDataBinParams, setAndFinish((external, asset) => external.SetCircleData(asset)))
				|| AddLoadParam(data, ABRParams.storyBgListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.StoryBg)))
				|| AddLoadParam(data, ABRParams.storyCharaListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.StoryChara)))
				|| AddLoadParam(data, ABRParams.storyPictureListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.StoryPicture)))
				|| AddLoadParam(data, ABRParams.cardImageListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.Card)))
				|| AddLoadParam(data, ABRParams.gashaCharaBgImageListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.UnitGashaBg)))
				|| AddLoadParam(data, ABRParams.iconImageListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.Icon)))
				|| AddLoadParam(data, ABRParams.thumbnailImageListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.Thumbnail)))
				|| AddLoadParam(data, ABRParams.mapObjListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.MapObj)))
				|| AddLoadParam(data, ABRParams.stageBannerStoryListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerStory)))
				|| AddLoadParam(data, ABRParams.stageBannerEventListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerEvent)))
				|| AddLoadParam(data, ABRParams.gimmickSymbolImageListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.GimmickSymbol)))
				|| AddLoadParam(data, ABRParams.achievementTextureListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.AchievementsTextures)))
				|| AddLoadParam(data, ABRParams.stageBannerGaidenImageListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.StageBannerGaiden)))
				|| AddLoadParam(data, ABRParams.achievementsCharaIconListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.AchievementsCharaIcons)))
				|| AddLoadParam(data, ABRParams.homeHelpTextureDataListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.HomeHelp)))
				|| AddLoadParam(data, ABRParams.descriptionTextureListParams, setAndFinish((external, asset) => external.SetTextList(asset, ResourceManager.TextureNamesType.Description)))
				|| AddLoadParam(data, ABRParams.storyTextureDataListBinParams, setAndFinish((external, asset) => external.SetStoryTextureList(asset)))
				|| AddLoadParam(data, ABRParams.fileListUnitSpriteParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Sprite)))
				|| AddLoadParam(data, ABRParams.fileListUnitAnimationParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Motion)))
				|| AddLoadParam(data, ABRParams.fileListUnitTexturesParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Texture)))
				|| AddLoadParam(data, ABRParams.fileListEffectParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Effect)))
				|| AddLoadParam(data, ABRParams.fileListCutinParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.CutIn)))
				|| AddLoadParam(data, ABRParams.fileListBgParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Bg)))
				|| AddLoadParam(data, ABRParams.fileListGimmickParams, setAndFinish((external, asset) => external.SetSpriteTextList(asset, ResourceManager.SpriteTextType.Gimmick)))
				|| AddLoadParam(data, ABRParams.aiDataBinParams, (external, asset, finished, assetData) => external.SetAIData(asset, finished))
				|| AddLoadParam(data, ABRParams.stageDataBinParams, setAndFinish((external, asset) => external.SetStageInfo(asset)))
				|| AddLoadParam(data, ABRParams.missionDataListBinParams, (external, asset, finished, assetData) => external.SetMissionInfos(asset, finished))
				|| AddLoadParam(data, ABRParams.gimmickDataBinParams, setAndFinish((external, asset) => external.SetGimmickData(asset)))
				|| AddLoadParam(data, ABRParams.unitDropMissionListBinParams, setAndFinish((external, asset) => external.SetUnitDropMissionListData(asset)))
				|| AddLoadParam(data, ABRParams.mapGimmickListBinParams, setAndFinish((external, asset) => external.SetMapGimmickListData(asset)))
				|| AddLoadParam(data, ABRParams.missionRewardDataParams, setAndFinish((external, asset) => external.SetMissionRewardData(asset)));

			// Matched entries move straight on to the next one; the frame-time check below is
			// reached for entries that matched nothing.
			if (isAdded)
			{
				continue;
			}

			if (Time.realtimeSinceStartup > limitTime)
			{
				yield return null;
				limitTime = Time.realtimeSinceStartup + DATALOAD_LIST_TASK_PROC_TIME;
			}
		}

		// The queue is handed over only after every entry has been examined, and isABRLoad is set
		// after that so Update never polls a load that has not started.
		load.Load(loadParams);
		isABRLoad = true;
	}

	/// <summary>
	/// パスが一致すればロードリストに追加する
	/// </summary>
	private bool AddLoadParam(AssetBundleAssetData data, List<string> words, LoadCallback callback)
	{
		// Returns false with no side effect when the path does not match words, letting the
		// caller's || chain try the next list.
		if (!ABRManager.IsContainedAssetBundlePath(data.asset_path, words))
		{
			return false;
		}
		loadParams.Add(new LoadParam(data, callback));
		return true;
	}

	/// <summary>
	/// Keeps the player's own team (MainTeam) beside the team from the game data (InAppTeam) so
	/// LoadTeam can swap them and RevertMasterAssetBundleList can swap them back.
	/// </summary>
	public class TeamData
	{
		private Dictionary<string, CharaTeamMissionData> mainTeamData = new Dictionary<string, CharaTeamMissionData>();
		private Dictionary<string, CharaTeamMissionData> inAppTeamData = new Dictionary<string, CharaTeamMissionData>();
		public TeamData()
		{

		}
		public TeamData(CharaTeamMissionData teamData)
		{
			inAppTeamData.Clear();
			// The in-app team is stored as the single entry under key "1".
			inAppTeamData.Add("1", teamData);
		}

		public Dictionary<string, CharaTeamMissionData> MainTeam
		{
			get { return mainTeamData; }
		}
		public Dictionary<string, CharaTeamMissionData> InAppTeam
		{
			get { return inAppTeamData; }
		}

		public void SetMainTeamData(Dictionary<string, CharaTeamMissionData> mainData)
		{
			// Copies the entries into this object's own dictionary; Clear first means a repeat
			// call replaces rather than merges, and keys from a source dictionary cannot collide
			// on Add.
			mainTeamData.Clear();
			foreach(var data in mainData)
			{
				mainTeamData.Add(data.Key, data.Value);
			}
		}


	}

	/// <summary>
	/// Same swap holder as TeamData, but for the character dictionaries.
	/// </summary>
	public class UserCharaData
	{
		private Dictionary<string, CharaData> mainData = new Dictionary<string, CharaData>();
		private Dictionary<string, CharaData> inAppData = new Dictionary<string, CharaData>();

		public UserCharaData()
		{

		}
		public UserCharaData(Dictionary<string, CharaData> list)
		{
			// Copied entry by entry, so this holder does not keep the caller's dictionary object
			// itself.
			inAppData.Clear();
			foreach(var data in list)
			{
				inAppData.Add(data.Key, data.Value);
			}
		}

		public Dictionary<string, CharaData> MainData
		{
			get { return mainData; }
		}
		public Dictionary<string, CharaData> InAppData
		{
			get { return inAppData; }
		}

		/// <summary>
		/// Clear then Add: a repeat call replaces the previous contents, and an empty input leaves
		/// the dictionary empty.
		/// </summary>
		public void SetMainData(Dictionary<string, CharaData> list)
		{
			mainData.Clear();
			foreach(var data in list)
			{
				mainData.Add(data.Key, data.Value);
			}
		}
	}

	/// <summary>
	/// こっちのを使う ローカルに関しては一切ダウンロードを行わない
	/// </summary>
	/// <param name="callback"></param>
	public void FirstPlaySettingDownload(Action callback)
	{
		// Only files bundled with the app are read here. On failure nothing is set and the
		// network-error window is shown; its button starts again from the boot.
		StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadInAppGameData(
		(InAppGameData succeeded) =>
		{
			// Runs only on success, so the game data and both swap holders are already set when
			// the caller's callback runs.
			SetInAppGameData(succeeded);
			if (callback != null) callback();
		}
		, (string failed) => { SingleObject<CommonManager>.instance.pageManager.pageNetworkError.Open(); }));
	}

	public void SetInAppGameData(InAppGameData data)
	{
		// Builds fresh holders on each call; their Main side stays empty until LoadTeam fills it,
		// so a revert before LoadTeam would assign empty dictionaries.
		inAppGameData = data;
		teamData = new TeamData(data.GetTeamData());
		userCharaData = new UserCharaData(data.GetUnitStatus());
	}

	public void SetUpInAppGame()
	{
		// LoadTeam uses teamData, userCharaData and inAppGameData without null checks, so
		// SetInAppGameData must have run first; CreateInterruptedData runs last, after the team,
		// characters and friend data have been swapped.
		LoadStage();
		LoadMission();
		LoadTeam();
		CreateInterruptedData();
	}

	/// <summary>
	/// ステージ情報を入手
	/// </summary>
	public void LoadStage()
	{
		// The fixed id is used only when no game data is set.
		int stageId = 1003;
		if (inAppGameData != null)
		{
			stageId = inAppGameData.GetStageId();
		}
		StageData stageData = ed.GetStageData(stageId);

		// An unknown stage id leaves the stage fields of ed.userInfo unchanged.
		if (stageData == null)
		{
			return;
		}

		ed.userInfo.stageTypeIndex = stageData.category;
		ed.userInfo.stageId = stageData.id;
		ed.userInfo.stagePublicId = stageData.publicID;
	}

	/// <summary>
	/// ミッション情報を入手
	/// </summary>
	public void LoadMission()
	{
		// As in LoadStage, the fixed id applies only without game data; otherwise the game data's
		// int id is cast to uint.
		uint missionId = 100301;
		if (inAppGameData != null)
		{
			missionId = (uint)inAppGameData.GetMissionId();
		}
		var missionInfo = ed.GetMissionInfo(missionId);
		ed.userInfo.missionId = missionId;
		// enemySets becomes the game data's enemy set ids, or an empty array when no game data is
		// set.
		ed.userInfo.enemySets = LoadEnemySet(missionInfo.mapList);
		ed.userInfo.selectMissionData.SetInAppMissionData((int)missionId, missionInfo.publicID, ed.GetLanguageData(missionInfo.title));
	}

	/// <summary>
	/// enemysetを入手
	/// </summary>
	public uint[] LoadEnemySet(List<uint> mapList)
	{
		// Ids are converted to uint in list order.
		List<uint> enemySets = new List<uint>();
		if (inAppGameData != null)
		{
			List<int> list = inAppGameData.GetEnemySetIds();
			foreach (var enemySet in list)
			{
				enemySets.Add((uint)enemySet);
			}
		}

		return enemySets.ToArray();
	}

	/// <summary>
	/// チーム情報を入手
	/// </summary>
	public void LoadTeam()
	{
		// Each assignment below replaces a reference held by ed.userInfo; the originals are first
		// copied into teamData and userCharaData so RevertMasterAssetBundleList can restore them.
		ed.ClearCharaTeamMissionData();
		// The player's team is copied before it is replaced by the in-app team on the next line.
		teamData.SetMainTeamData(ed.userInfo.playerData.u_chara_team_mission);
		ed.userInfo.playerData.u_chara_team_mission = teamData.InAppTeam;
		userCharaData.SetMainData(ed.userCharas);
		ed.userInfo.playerData.u_chara = userCharaData.InAppData;
		ed.userInfo.friendData = inAppGameData.GetFriendData();
	}

	/// <summary>
	/// ゲーム落ちた時のデータを作成
	/// </summary>
	public void CreateInterruptedData()
	{
		// Loads the saved interruption record, turns off useInterruption, stores the current team
		// with friend characters and the app version, and writes the record back.
		Net.BattleInterruptedData interruptedData = Net.BattleInterruptedData.Load();
		interruptedData.useInterruption = false;
		interruptedData.startUnits = ed.getCurrentTeamAddFriendCharaDatas;
		interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
		interruptedData.Save();
	}

	/// <summary>
	/// Copies one bundled asset bundle into the cache: it loads the bundle from streaming assets
	/// with its hash and CRC, keeps the raw bytes, and saves them under asset_name.
	/// </summary>
	private IEnumerator Load(AssetBundleAssetData loadData, Action<AssetBundleAssetData> callback)
	{
		// No file is requested until AssetBundleCaching reports ready.
		while(!AssetBundleCaching.isReady)
		{
			yield return null;
		}

		// This stays empty if loading fails, and an empty result is not saved to the cache.
		byte[] data = new byte[0];
		var isRequest = true;

		var loadPath = GetURL(loadData.asset_path);

		StartCoroutine(LoadLocalFile(
			isAssetBundle: true,
			loadPath: loadPath,
			hash: loadData.hash,
			crc: loadData.crc,
			isCache: true,
			isKeep: true,
			succeeded: (x) =>
			{
				data = x.www.bytes;
				// Unload(false) releases the bundle but keeps objects already loaded from it; only
				// the bytes are needed afterwards.
				x.assetBundle.Unload(false);
				isRequest = false;
			},
			failed: (error) =>
			{
				isRequest = false;
			}));

		// Both callbacks clear isRequest, so the wait ends on success and on failure alike.
		while(isRequest)
		{
			yield return null;
		}

		if (data.Length > 0)
		{
			SaveToCache(loadData.asset_name, Hash128.Parse(loadData.hash), loadData.crc, data);
		}

		// callback runs whether or not the copy succeeded, which lets LoadLocalDataList shrink its
		// list on every pass.
		if(callback != null)
		{
			callback(loadData);
		}
	}
	private void LoadFinishCallback(AssetBundleAssetData loadData)
	{
		loadList.Remove(loadData);
		if (loadList.Count <= 0)
		{
			return;
		}
		StartCoroutine(Load(loadList[0], LoadFinishCallback));
	}


	#region CRCList

	/// <summary>
	/// CRCListFile名
	/// </summary>
	private static string CRCListFileName = "assetbundlelist_param.json";

	/// <summary>
	/// CRCListを取得
	/// </summary>
	/// <param name="callback"></param>
	/// <returns></returns>
	public IEnumerator LoadCRCList(Action callback)
	{
		while(!AssetBundleCaching.isReady)
		{
			yield return null;
		}

		var isRequest = true;

		// On failure inAppGameCaches keeps its previous value, and that value is still applied
		// below and the callback still runs.
		LoadCRCList(
			(AssetBundleCaches x) =>
			{
				inAppGameCaches = x;
				isRequest = false;
			},
			(string error) =>
			{
				isRequest = false;
			});
		while (isRequest)
		{
			yield return null;
		}

		// Hands the cache entries to ABRManager once the read has ended either way.
		AssetBundleResource.ABRManager.ApplyInAppGameAssetBundleList(inAppGameCaches.assetBundleCache);

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// CRCListを取得
	/// </summary>
	/// <param name="succeeded"></param>
	/// <param name="failed"></param>
	private void LoadCRCList(
		Action<AssetBundleCaches> succeeded,
		Action<string> failed)
	{
		var loadPath = GetURL(CRCListFileName);

		// Read as text rather than as an asset bundle, and neither cached nor kept.
		LoadLocalFile(
			isAssetBundle: false,
			loadPath: loadPath,
			isCache: false,
			isKeep: false,
			succeeded: (x) =>
			{
				if (succeeded != null)
				{
					// JsonUtility.FromJson maps the file's JSON onto AssetBundleCaches.
					succeeded(JsonUtility.FromJson<AssetBundleCaches>(x.www.text));
				}
			},
			failed: (error) =>
			{
				if (failed != null)
				{
					failed(error);
				}
			});
	}

	#endregion

	/// <summary>
	/// AssetBundleListを取得
	/// </summary>
	/// <param name="callback"></param>
	/// <returns></returns>
	public IEnumerator LoadAssetBundleList(Action<List<AssetBundleAssetData>> callback)
	{
		while (!AssetBundleCaching.isReady)
		{
			yield return null;
		}

		var isRequest = true;

		AssetBundleAssetData[] dataList = null;

		LoadAssetBundleList(
			(AssetBundleAssetData[] x) =>
			{
				dataList = x;
				isRequest = false;
			},
			(string error) =>
			{
				isRequest = false;
			});

		while (isRequest)
		{
			yield return null;
		}

		// Cleared before refilling, so a failed read leaves an empty list that is still handed to
		// nm, ed and the callback.
		inAppGameAssetBundles.Clear();
		if (dataList != null)
		{
			foreach (var data in dataList)
			{
				// Each entry is copied into a new AssetBundleAssetData, so later edits to the
				// array's objects do not reach this list.
				inAppGameAssetBundles.Add(new AssetBundleAssetData(data.asset_path, data.asset_name, data.hash, data.version, data.crc, data.utc, data.size));
			}
		}

		nm.SetAssetConvertData(inAppGameAssetBundles);
		ed.SetBootLanguageTextureList(inAppGameAssetBundles);
		ed.SetDownloadLanguageTextureList(inAppGameAssetBundles);

		if (callback != null)
		{
			callback(inAppGameAssetBundles);
		}
	}

	/// <summary>
	/// AssetBundleListを取得
	/// </summary>
	/// <param name="succeeded"></param>
	/// <param name="failed"></param>
	private void LoadAssetBundleList(
		Action<AssetBundleAssetData[]> succeeded,
		Action<string> failed)
	{
		// If ed.language prints as Japanese, the path is
		// assetbundlelistbin/assetbundlelist_Japanese.bytes and the asset inside that bundle is
		// assetbundlelist_Japanese.bytes.
		var language = ed.language.ToString();
		var loadPath = GetURL(string.Format(LoadListFilePathFormat, language));
		var fileName = string.Format(LoadListFileNameFormat, language);

		LoadLocalFile(
			isAssetBundle: true,
			loadPath: loadPath,
			isCache: true,
			isKeep: true,
			succeeded: (x) =>
			{
				StartCoroutine(LoadAssetBundleResources<TextAsset>(
					x.www.assetBundle, fileName, 
					(asset) =>
					{
						// The TextAsset's bytes are turned into text before the bundle is
						// unloaded, and succeeded gets the array deserialized from that text.
						var text = ObfuscatedText.Decode(asset.bytes);
						x.www.assetBundle.Unload(false);
						if (succeeded != null)
						{
							succeeded(StringUtil.Deserialize<AssetBundleAssetData[]>(text, true));
						}
					}));
			},
			failed: (error) =>
			{
				if (failed != null)
				{
					failed(error);
				}
			});
	}

	#region LoadFromAssets



	/// <summary>
	/// Starts the coroutine overload with an empty hash and a zero CRC and does not wait for it;
	/// completion is reported only through the callbacks.
	/// </summary>
	private void LoadLocalFile(
		bool isAssetBundle,
		string loadPath,
		bool isCache, bool isKeep,
		Action<AssetBundleWWW> succeeded,
		Action<string> failed)
	{
		StartCoroutine(LoadLocalFile(isAssetBundle, loadPath, string.Empty, 0u, isCache, isKeep, succeeded, failed));
	}

	private IEnumerator LoadLocalFile(
		bool isAssetBundle,
		string loadPath,
		string hash, uint crc,
		bool isCache, bool isKeep,
		Action<AssetBundleWWW> succeeded,
		Action<string> failed)
	{
		var isLoad = false;

		// The local _www hides the field of the same name, so this method does not set the www
		// property.
		var _www = new AssetBundleWWW(new WWW(loadPath), Hash128.Parse(hash), crc, isCache, isKeep,
			(x) =>
			{
				if (succeeded != null)
				{
					succeeded(x);
				}
				isLoad = true;
			},
			(x) =>
			{
				if (failed != null)
				{
					failed(x.www.error);
				}
				isLoad = true;
			});

		// Polled once per frame until one of the two callbacks above sets isLoad; a reported WWW
		// error or IsTimeout takes the failure path before any completion check.
		while (!isLoad)
		{
			// 時間更新
			_www.UpdateTime();

			// エラー判定
			if (!string.IsNullOrEmpty(_www.www.error) || _www.IsTimeout())
			{
				// 失敗コールバック
				_www.Failed();
			}
			else
			{
				// 読み込み終了
				if (_www.www.isDone)
				{
					if (isAssetBundle)
					{
						// A finished download that yields no asset bundle counts as a failure.
						if (_www.www.assetBundle != null)
						{
							// アセットバンドルの場合
							_www.Succeeded(_www.www.assetBundle);
						}
						else
						{
							// 読み込み失敗
							_www.Failed();
						}
					}
					else
					{
						// テキストの場合
						_www.Succeeded(null);
						// Text files succeed with no bundle; continue skips the yield at the end
						// of the loop, so only one frame passes before isLoad is checked again.
						yield return null;
						continue;
					}
				}
			}

			yield return null;
		}

	}

	private IEnumerator LoadAssetBundleResources<T>(AssetBundle assetBundle, string loadName, Action<T> callback) where T : UnityEngine.Object
	{
		// If no asset of type T is found under loadName, the callback receives null.
		AssetBundleRequest asset = assetBundle.LoadAssetAsync<T>(loadName);

		while(!asset.isDone)
		{
			yield return null;
		}

		if(callback != null)
		{
			callback(asset.asset as T);
		}
	}

	#endregion

	#region LoadFromCacheOrWeb

	/// <summary>
	/// ロードリスト
	/// </summary>
	/// <param name="callback"></param>
	/// <returns></returns>
	public IEnumerator LoadLocalDataList(Action callback)
	{
		// Entries come from inAppGameAssetBundles, so nothing is loaded while it is empty; entries
		// without a matching CRC list entry keep their own hash and CRC.
		List<AssetBundleAssetData> loadList = CreateCacheList(inAppGameCaches.assetBundleCache, inAppGameAssetBundles);

		var isLoad = loadList.Count > 0;

		while (isLoad)
		{
			// Loads one bundle at a time; Load always calls back, so each pass removes one entry
			// and the loop ends, three entries meaning three sequential loads.
			yield return StartCoroutine(Load(loadList[0], (AssetBundleAssetData loadData) =>
				{
					loadList.Remove(loadData);
					isLoad = loadList.Count > 0;
				}));
		}


		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// AssetBundleCache作成
	/// </summary>
	/// <param name="dataList"></param>
	private List<AssetBundleAssetData> CreateCacheList(List<AssetBundleCache> caches, List<AssetBundleAssetData> dataList)
	{
		List<AssetBundleAssetData> list = new List<AssetBundleAssetData>();

		foreach (var data in dataList)
		{
			// ListはClassなので、参照渡しになる対策用
			AssetBundleAssetData ad = new AssetBundleAssetData(data.asset_path, data.asset_name, data.hash, data.version, data.crc, data.utc, data.size);

			// Matches on exact equality of URL and asset_path, and Find returns the first match.
			AssetBundleCache cache = caches.Find((AssetBundleCache d) => d.URL == data.asset_path);

			if (cache != null)
			{
				ad.crc = cache.CRC;
				ad.hash = cache.hash;
			}
			list.Add(ad);
		}

		return list;
	}

	private void SaveToCache(string fileName, Hash128 hash, uint crc, byte[] bytes)
	{
		AssetBundleCaching.SaveInAppGameDataToCache(fileName, hash, crc, bytes);
	}

	/// <summary>
	/// Points playerData back at the dictionaries saved by LoadTeam, so LoadTeam must have run
	/// since the last SetInAppGameData for the player's own data to come back.
	/// </summary>
	public void RevertMasterAssetBundleList()
	{
		ed.userInfo.playerData.u_chara_team_mission = teamData.MainTeam;
		ed.userInfo.playerData.u_chara = userCharaData.MainData;
	}

	#endregion

	#region LoadFromLocal(Use AssetBundle)

	/// <summary>
	/// ユニットの情報を更新
	/// </summary>
	/// <returns></returns>
	public IEnumerator LoadUnits(Action callback)
	{
		// 情報作成
		var isCRCLoad = true;
		var isABLLoad = true;
		var isResourceLoad = true;

		// CRCList読み込み
		AssetBundleCaches crcList = null;
		// Reads the CRC list again and stores it in inAppGameCaches on success, so
		// IsLoadedLocalResources becomes true afterwards if its bundleVersion is positive.
		LoadCRCList(
			(AssetBundleCaches x) =>
			{
				inAppGameCaches = crcList = x;
				isCRCLoad = false;
			},
			(string error) =>
			{
				isCRCLoad = false;
			});

		while (isCRCLoad)
		{
			yield return null;
		}
		if (crcList == null)
		{
			// Each early exit below invokes the callback before ending the coroutine.
			if (callback != null) callback();
			yield break;
		}

		// UnitのAssetBundleのpath取得
		AssetBundleAssetData unitData = null;
		LoadAssetBundleList(
			(AssetBundleAssetData[] x) =>
			{
				foreach (var assetData in x)
				{
					// Takes the first entry whose path contains unitdata/unitlist.
					if (!assetData.asset_path.Contains("unitdata/unitlist"))
					{
						continue;
					}
					unitData = assetData;
					break;
				}
				isABLLoad = false;
			},
			(string error) =>
			{
				isABLLoad = false;
			});

		while (isABLLoad)
		{
			yield return null;
		}
		if (unitData == null)
		{
			if (callback != null) callback();
			yield break;
		}

		AssetBundleCache loadCache = null;
		// Unlike the search above, this loop does not break, so the last cache entry whose URL
		// contains the unit path wins; containment rather than equality is tested.
		foreach (var cache in crcList.assetBundleCache)
		{
			if (!cache.URL.Contains(unitData.asset_path))
			{
				continue;
			}
			loadCache = cache;
		}
		// Without a CRC entry for the unit bundle, the file is not read; with one, its hash and
		// CRC are passed to the load below, which neither caches nor keeps the bundle.
		if (loadCache == null)
		{
			if (callback != null) callback();
			yield break;
		}

		// Unitの情報取得
		StartCoroutine(LoadLocalFile(
					isAssetBundle: true,
					loadPath: GetURL(unitData.asset_path),
					hash: loadCache.hash,
					crc: loadCache.CRC,
					isCache: false,
					isKeep: false,
					succeeded: (x) =>
					{
						// abから取得した情報を更新
						StartCoroutine(LoadAssetBundleResources<TextAsset>(
							x.www.assetBundle, unitData.asset_name,
							(asset) =>
							{
								// The flag is cleared only when SetInAppGameUnitList reports
								// completion, and the bundle is unloaded after the call is made.
								ed.SetInAppGameUnitList(asset, true, () =>
								{
									isResourceLoad = false;
								});
								x.www.assetBundle.Unload(false);
							}));
					},
					failed: (error) =>
					{
						isResourceLoad = false;
					}));

		// Waits for the unit list; it ends via SetInAppGameUnitList's completion callback or via a
		// failed file load.
		while (isResourceLoad)
		{
			yield return null;
		}

		if (callback != null)
		{
			callback();
		}
	}

	#endregion

	#region Private

	AssetBundleAssetData CopyAssetBundleAssetData(AssetBundleAssetData target)
	{
		AssetBundleAssetData copy = new AssetBundleAssetData();
		copy.asset_name = target.asset_name;
		copy.asset_path = target.asset_path;
		copy.hash = target.hash;
		copy.version = target.version;
		copy.crc = target.crc;
		copy.utc = target.utc;
		copy.size = target.size;
		return copy;
	}

	// AssetBundle保存先ディレクトリパスを取得
	string GetSaveDirecotry()
	{
		return FileUtility.AssetBundle.CachePath() + "/";
	}

	/// <summary>読み込み(固定)ディレクトリ</summary>
	string GetStreamingAssetPath()
	{
		return Application.streamingAssetsPath;
	}

	/// <summary>
	/// 読み込みURLを取得
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	string GetURL(string fileName)
	{
		// For example, fileName unitdata/x gives streamingAssetsPath/AssetBundle/<platform
		// dir>/unitdata/x.
		return string.Format("{0}/AssetBundle/{1}/{2}", GetStreamingAssetPath(), DeviceOptions.GetPlatformDir(), fileName);
	}

	#endregion


	//
	// AssetBundleListのバイナリ化対応用
	//
	// バイナリデータのロード
	private static string LoadListFilePathFormat = "assetbundlelistbin/assetbundlelist_{0}.bytes";
	// アセットバンドル内のアセット名
	private static string LoadListFileNameFormat = "assetbundlelist_{0}.bytes";
}
