using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameBattle;

// The battle scene's driver: it sets up the managers, owns the units and runs the battle
// process (normal or tower) every frame.
public partial class GameManager : MonoBehaviour
{
	public static GameManager instance { get; private set; }

	public static bool IsResultMatch(ResultCode code, ResultCode flag)
	{
		return (code & flag) != 0;
	}

	// Map coordinates of a deploy floor cell's centre.
	public static Vector2 MapToAreaCenter(Vector2 mapPosition)
	{
		return mapPosition + new Vector2(Map.CellSize * 0.5f, Map.CellSize * 0.5f);
	}

	#region scene objects
	// The battle scene's references (panels, gauges, prefabs), found in the scene.
	GameReferenceContainer _container;
	[SerializeField] Rect backIconArea = new Rect(-40f, -40f, 80f, 80f);
	[SerializeField] Rect frontIconArea = new Rect(-50f, -50f, 100f, 100f);

	public GameReferenceContainer container { get { return _container; } }
	BattleHelpMessage helpMsg { get { return _container.helpMessage; } }
	BattleHelpMessage nextTap { get { return _container.nextTap; } }

	GameObject _cachedGameObject;
	public GameObject cachedGameObject
	{
		get
		{
			if (!_cachedGameObject)
				_cachedGameObject = gameObject;
			return _cachedGameObject;
		}
	}
	#endregion

	#region managers
	ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	AudioManager audioMng { get { return SingleObject<AudioManager>.instance; } }
	BattleInfoConnecter connecter { get { return SingleObject<BattleInfoConnecter>.instance; } }
	BattlePageManager _bpMng;
	BattlePageManager bpMng
	{
		get
		{
			if (!_bpMng)
				_bpMng = FindObjectOfType<BattlePageManager>();
			return _bpMng;
		}
	}

	readonly BattleTouchManager touchMng = new BattleTouchManager();
	readonly BattleTutorialManager tutorialMng = new BattleTutorialManager();
	readonly BattleChangeManager changeMng = new BattleChangeManager();
	readonly BattleClearManager clearMng = new BattleClearManager();
	readonly BattleConnectManager connectMng = new BattleConnectManager();
	readonly BattleFailedManager failedMng = new BattleFailedManager();
	readonly BattleActionManager actionMng = new BattleActionManager();
	readonly BattleTimeManager timeMng = new BattleTimeManager();
	readonly BattleWaveManager waveMng = new BattleWaveManager();
	readonly BattleScreenManager screenMng = new BattleScreenManager();
	readonly BattleWipe wipe = new BattleWipe();
	BattleLabelManager labelMng;
	BattleItemManager itemMng;
	MapManager mapManager;
	#endregion

	#region state
	IBattleProcessAccessor process;
	readonly List<IEnumerator> loadQueue = new List<IEnumerator>();
	readonly List<ITask> tasks = new List<ITask>();
	readonly List<ILostData> lostData = new List<ILostData>();
	readonly List<CharacterUnit> myUnits = new List<CharacterUnit>();
	readonly List<CharacterUnit> backUnits = new List<CharacterUnit>();
	readonly List<CharacterUnit> pushUnits = new List<CharacterUnit>();
	readonly BetterList<CharacterUnit.UnitActionData> unitAction = new BetterList<CharacterUnit.UnitActionData>();
	readonly List<CharacterUnit> tempUnitUpdate = new List<CharacterUnit>();
	readonly BossBoostData friendBossBoost = new BossBoostData();
	// The saved battle: one left midway is resumed from it (useInterruption, set at boot).
	Net.BattleInterruptedData interruptedData = Net.BattleInterruptedData.Load();

	EntangledInt currentHP = new EntangledInt(0);
	EntangledInt currentMaxHP = new EntangledInt(0);

	bool updatePause;
	bool updateUnderPause;
	bool updateAuto;
	bool eventPause;
	bool healEffect;
	bool blind;
	bool isCharaDetail;
	bool isBuddyChange;
	bool call_continue;
	bool call_gameover;
	bool loaded;
	float timeStop;
	float touchHoldTime;
	float clearAutoWait = -1f;
	Vector2 touchBuddyP;
	internal CharacterUnit touchBuddyUnit;
	int hitCount;
	int renderQueue_unitPanel = 3000;
	SpriteEffectController chainHitEf;
	SpriteEffectController floorEffect;
	SpriteEffectController finishEffect;
	CharacterUnit actionUnit;
	int maxDamage;

	// An arena battle is fought on the open arena's mission (its start sets the mission id to 1).
	uint battleMissionId { get { return battleMode == GameConfig.BattleMode.PvP ? ed.getPvPMissionId : ed.missionId; } }
	public int mapIndex { get { return mapManager != null ? mapManager.mapIndex : 0; } }
	public GameConfig.BattleMode battleMode { get; private set; }
	public int getMaxCombo { get { return process != null ? process.maxCombo : 0; } }
	public int getTurn { get { return process != null ? process.turn : 0; } }
	public ResultCode resultCode { get { return process != null ? process.resultCode : ResultCode.Init; } }
	// The give-up was already reported to the server, so leaving sends nothing more.
	public bool isSendGiveUp { get; set; }
	public float ScreenHeight { get { return SystemConfig.virtualScreenHeight; } }
	public float invHeight { get { return 1f / SystemConfig.virtualScreenHeight; } }
	public float screenRate { get { return (float)Screen.width / Mathf.Max(1, Screen.height); } }
	public bool isOpenMenuWindow { get { return updatePause; } }

	// Drops the player gave up on the result (none: the battle keeps all it found).
	public uint[] excludeDrops { get { return new uint[0]; } }
	public uint[] excludeGems { get { return new uint[0]; } }
	#endregion

	#region life cycle
	void Awake()
	{
		instance = this;
		_container = FindObjectOfType<GameReferenceContainer>();
		battleMode = ed.battleMode;
		// The battle reads the touches through the input manager; the tower's team carousel shows only in a tower battle.
		InputManager.Create();
		if (container && container.battleTowerManager)
			container.battleTowerManager.gameObject.SetActive(battleMode == GameConfig.BattleMode.Tower);
		labelMng = new BattleLabelManager(container ? container.panelHudRoot : cachedGameObject.transform);
		itemMng = new BattleItemManager((type, level) => process.UsePotion(type, level), (type, level, p) => process.GetPotion(type, level, p));
		mapManager = new MapManager();
		if (battleMode == GameConfig.BattleMode.Tower)
			process = new BattleProcessTower(this);
		else
			process = new BattleProcessNormal(this);
		clearMng.SetClearEffectCallBack(() => CreateEffect("Clear"));
		clearMng.SetLoopStartCallBack(() =>
		{
			nextTap.ViewMessage(BattleHelpMessage.MessageType.NextTap);
			// In auto mode (on now or later, as in a resumed battle) the clear moves on by itself after a moment.
			clearAutoWait = 1f;
		});
		clearMng.SetTouchInputCallBack(TouchClearConnect);
		clearMng.SetExitCallBack(ClearBattleExit);
		changeMng.SetInEffectCreateCall(() => CreateEffect("BuddyIn"));
		changeMng.SetEndMountCall((unit, last) => { AddPushUnit(unit); unit.AnimIdle(); });
		CreatePieces();
	}

	IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
			yield return null;
		// A battle is a mission's: with none selected the field stays empty.
		if (ed.GetMissionInfo(battleMissionId) == null)
		{
			Debug.LogWarning("GameManager: no mission selected");
			yield break;
		}
		// The touch handlers hand the field to a held unit's detail.
		_bpMng = FindObjectOfType<BattlePageManager>();
		clearMng.Initialize();
		changeMng.Initialize();
		// After the defeat effect the player chooses: continue, or end the battle.
		// The arena has no continue: the battle page's continue sends its game over.
		if (battleMode == GameConfig.BattleMode.PvP)
			failedMng.Initialize(ContinueBattle);
		else
			failedMng.Initialize(() => bpMng.OpenContinueDialog(() => connecter.SendContinue(), () => connecter.SendGameOver()));
		connecter.Setup();
		connecter.SetReceiveCallBack(process.ReceiveInfo, process.Next, ReceiveContinue, ReceiveGameOver, process.ReceiveMarker, process.ReceiveStamp);
		// A give-up comes from the paused menu: the pause is lifted so that the process can end the battle.
		connecter.SetGiveUpReceiveCallBack(ReceiveGameOver, () =>
		{
			process.GiveUpBattleExit();
			SetUpdatePause(false);
		});
		connecter.ThinkCall(() => process.thinkTime, t => process.thinkTime = t);
		process.InterruptedSetUp();
		process.Initialize();
		yield return StartCoroutine(process.StartUp());
		process.LoadEnd();
		process.SetMapGimmick();
		UpdateMapFloorLabel();
		UpdateAutoIcon();
		UpdateSpeedIcon();
		loaded = true;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
		if (process != null)
			process.Destroy();
		changeMng.Destroy();
		clearMng.Destroy();
		DestroyPieces();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	void Update()
	{
		if (!loaded)
			return;
		InputUpdate();
		if (!updatePause)
			OtherInputUpdate();
		if (call_continue)
		{
			call_continue = false;
			GameContinue();
		}
		if (call_gameover)
		{
			call_gameover = false;
			FailedBattleExit();
		}
		RunLoadQueue();
		labelMng.Update();
		itemMng.Update();
		UpdatePieces();
		foreach (ILostData lost in lostData.ToArray())
		{
			lost.UpdateReset();
			if (!lost.LostUpdate())
			{
				lost.Trash();
				lostData.Remove(lost);
			}
		}
		if (updatePause)
			return;
		if (updateAuto && 0f < clearAutoWait)
		{
			clearAutoWait -= Time.deltaTime;
			if (clearAutoWait <= 0f)
				TouchClearConnect();
		}
		// A stop freezes the battle (not the effects) for a moment.
		bool battleUpdate = timeStop <= 0f;
		if (!battleUpdate)
			timeStop -= Time.deltaTime;
		int steps = timeMng.IsTime_Triple() ? 3 : timeMng.IsTime_Double() ? 2 : 1;
		for (int s = 0; s < steps; ++s)
		{
			UpdateTasks();
			UpdateUnitActions();
			changeMng.Update();
			clearMng.Update();
			failedMng.Update();
			SingleObject<BossBattleManager>.instance.Update();
			process.PrevFixedUpdate(battleUpdate);
			process.FixedUpdate(battleUpdate);
		}
		process.Update();
		foreach (CharacterUnit u in GetAllUnits())
		{
			u.BattleUpdate();
		}
	}

	void RunLoadQueue()
	{
		while (loadQueue.Count != 0)
		{
			if (loadQueue[0].MoveNext())
				return;
			loadQueue.RemoveAt(0);
		}
	}

	void UpdateTasks()
	{
		for (int i = 0; i < tasks.Count; ++i)
		{
			ITask t = tasks[i];
			t.UpdateReset();
			t.Update();
			if (t.isEnd)
			{
				tasks.RemoveAt(i--);
				t.Final();
			}
		}
	}

	void UpdateUnitActions()
	{
		for (int i = unitAction.size - 1; 0 <= i; --i)
		{
			if (unitAction[i].Update())
				unitAction.RemoveAt(i);
		}
	}

	void SetUpdatePause(bool pause)
	{
		updatePause = pause;
		timeMng.SetPause(pause);
	}
	#endregion

	#region tasks and loading
	public void AddTask(ITask task)
	{
		task.Setup();
		tasks.Add(task);
	}

	public void AddLostData(ILostData data)
	{
		lostData.Add(data);
	}

	// Runtime effects are made on demand, so they are ready at once.
	public void LoadRuntimeEffect(Action loaded)
	{
		if (loaded != null)
			loaded();
	}

	// Runs a loading coroutine inside the battle's load queue and reports its progress.
	IEnumerator LoadCoroutine(IEnumerator routine)
	{
		loadQueue.Add(routine);
		while (loadQueue.Contains(routine))
			yield return null;
	}

	IEnumerator ReloadMap()
	{
		yield return StartCoroutine(mapManager.LoadMap(mapIndex));
	}
	#endregion

	#region units
	public IEnumerable<CharacterUnit> GetMyUnits()
	{
		return process.deck.Where(b => b.isFront && b.front.isFieldMount).Select(b => b.front);
	}

	public IEnumerable<CharacterUnit> GetFrontUnits()
	{
		return process.view.Where(b => b.isFront).Select(b => b.front);
	}

	public IEnumerable<CharacterUnit> GetBackUnits()
	{
		return process.view.Where(b => b.isBack).Select(b => b.back);
	}

	public IEnumerable<CharacterUnit> GetAllMyUnitPlate()
	{
		foreach (BuddyUnit b in process.deck)
		{
			if (b.isFront)
				yield return b.front;
			if (b.isBack)
				yield return b.back;
		}
	}

	public IEnumerable<CharacterUnit> GetEmUnits()
	{
		return process.enemies.Where(u => u && u.isAlive);
	}

	IEnumerable<CharacterUnit> GetAllUnits()
	{
		return GetAllMyUnitPlate().Concat(process.enemies.Where(u => u));
	}

	// The units whose field skills cover the map.
	public IEnumerable<CharacterUnit> GetFieldOwners()
	{
		if (process == null)
			return Enumerable.Empty<CharacterUnit>();
		return GetMyUnits().Concat(GetEmUnits()).Where(u => u.getFieldBuff != null && u.isAlive);
	}

	public bool IsActionUnit(CharacterUnit unit)
	{
		return actionUnit == unit;
	}

	void MountMyUnit(CharacterUnit unit, bool front)
	{
		if (!myUnits.Contains(unit) && front)
			myUnits.Add(unit);
		if (!front && !backUnits.Contains(unit))
			backUnits.Add(unit);
		if (front)
			unit.MountController();
		else
			unit.UnMountController();
	}

	void AddPushUnit(CharacterUnit unit)
	{
		if (!pushUnits.Contains(unit))
			pushUnits.Add(unit);
	}

	// A unit's attack: the battle process runs it while actionUnit is set.
	void SetActionUnit(CharacterUnit unit)
	{
		actionUnit = unit;
	}

	void SelectStandMotion(CharacterUnit unit)
	{
		if (unit.attackType == CharacterBase.UseAttackType.Attack)
			unit.AnimIdle();
		else
			unit.PresetAnimEx_Action(false);
	}

	void AddSubAchivement(GameConfig.SubMissionConditionType type, int value)
	{
		ed.subMissionAchievementInfo.Add(type, value);
	}

	public void UnitDead(CharacterUnit unit)
	{
		if (unit.isEnemy)
		{
			process.BeatOffEnemy(unit);
			foreach (CharacterUnit e in GetEmUnits())
			{
				e.AddReactiveType(AIPattern.AIReactiveType.Flag.AllyDead);
			}
		}
	}

	public void ReportCompute(CharacterUnit unit, BattleCompute.ComputeResult result)
	{
		maxDamage = Mathf.Max(maxDamage, result.damage);
		process.Report(result);
	}

	public MapObjSort GetBossMapObjSort(BossBase.Camp camp)
	{
		return mapManager.GetBossMapObj(camp, container ? container.mapInCharaRoot : cachedGameObject.transform);
	}
	#endregion

	#region effects and labels
	SpriteEffectController CreateEffect(string effectName)
	{
		SpriteEffectController ef = SpriteEffectController.Create(effectName, container ? container.mapEffectFrontRoot : cachedGameObject.transform);
		ef.SetActive(true);
		return ef;
	}

	SpriteEffectController CreateHealCharaEffect() { return CreateEffect("HealChara"); }
	SpriteEffectController CreateChainHitEffect() { return CreateEffect("ChainHit"); }
	SpriteEffectController CreateSortiePressEffect() { return CreateEffect("SortiePress"); }
	public SpriteEffectController CreateAtkStandEffect() { return CreateEffect("AtkStand"); }
	SpriteEffectController CreateBoostGetEffect() { return CreateEffect("BoostGet"); }
	SpriteEffectController CreateDeployFrontMarkerEffect() { return CreateEffect("DeployFront"); }
	SpriteEffectController CreateDeployBackMarkerEffect() { return CreateEffect("DeployBack"); }

	// Shows what one hit did to a target: damage numbers, misses and the hit count.
	public void EmitAttackResult(CharacterUnit attacker, CharacterUnit target)
	{
		BattleCompute.ComputeResult r = target.computeResult;
		if (0 < r.miss && r.hits == 0)
		{
			EmitMissLabel(target.WaistTopPosition);
			return;
		}
		if (r.hits == 0)
			return;
		EmitHitLabel(attacker, target);
		EmitHitCountBonus(attacker);
		if (0 < r.damage)
		{
			BattleLabelManager.DamageParams dp = new BattleLabelManager.DamageParams();
			dp.isCritical = r.critical;
			dp.fromMainDamage = 0;
			dp.toMainDamage = r.damage;
			EmitDamageLabel(dp, target);
		}
	}

	public void EmitUnitHeal(int heal, bool force, CharacterUnit unit)
	{
		EmitHealLabel(heal, force, unit);
	}

	public void EmitSlipLabel(int damage, CharacterUnit unit)
	{
		CreateDamageLabel(damage, damage, unit);
	}

	public void SetBlind(bool on)
	{
		blind = on;
		process.blind = on;
	}

	public void ShowCutInLabel(string label)
	{
		CreateStatusLabel(label, new Vector2(0f, 200f));
	}

	// A screen point (y up) seen through the battle camera's follow and zoom.
	public void SafeFollowConvertToPoint(ref Vector2 point)
	{
		SafeFollowConvertToPoint(ref point, false);
	}

	public void PlayCutIn(CharacterUnit unit)
	{
		SpriteEffectController ef = CreateEffect("CutIn");
		unit.SetChainEffect(ef, 0);
		ef.PlayEffect();
		ef.SetPlayEndDestroy(true);
	}
	#endregion
}
