using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameBattle;

public partial class GameManager : MonoBehaviour
{
	// Lives of the battle shown by BattleRemain.
	public class Remain
	{
		public int Max;
	}

	// A front unit on the field and its back partner that can swap in.
	public class BuddyUnit
	{
		public CharacterUnit front;
		public CharacterUnit back;
		public bool change;
		public UnitBattleGuageFrame frame;
		public Vector3 frontIconP;
		public Vector3 frontIconS = Vector3.one;
		public Vector3 backIconP;
		public Vector3 backIconS = Vector3.one * 0.6f;

		public bool isFront { get { return front; } }
		public bool isBack { get { return back; } }
		public bool isChangeBind
		{
			get { return isFront && (front.buff.GetBuff(BattleCompute.BuffType.ChangeBind).isActive || front.gRes.changeBind); }
		}
	}

	// What the normal and tower processes share: the decks, the enemies, the turn by turn steps
	// of the player and enemy sides, deaths, map changes, clear and game over.
	private abstract class BattleProcessSupport
	{
		protected readonly GameManager gm;
		protected ExternalData ed { get { return gm.ed; } }

		protected BuddyUnit[] _deck = new BuddyUnit[0];
		Net.CharaData[] startUnits = new Net.CharaData[0];
		protected readonly List<CharacterUnit> _enemies = new List<CharacterUnit>();
		protected BuddyUnit currentBuddy;
		// The arena opponent team's shared life.
		readonly EntangledInt rivalHP = new EntangledInt(0);
		readonly EntangledInt rivalMaxHP = new EntangledInt(0);
		protected int index = -1;
		protected BattleInfoConnecter.ConnectInfo? receiveInfo;
		// In a multi battle: the user id that plays each buddy of the deck, and an aim that came before
		// its player's buddy was up (the latest per player), kept for that player's next buddy.
		protected string[] owners;
		readonly Dictionary<string, BattleInfoConnecter.ConnectInfo> earlyInfo = new Dictionary<string, BattleInfoConnecter.ConnectInfo>();
		protected int _deadBossId;
		protected bool isInterruptedSetUp;
		protected bool isEvent;
		protected bool dialogWait;
		protected int _turn;
		protected AttackInfo attack;
		protected readonly List<BuddyUnit> playerOrder = new List<BuddyUnit>();
		protected readonly List<CharacterUnit> enemyOrder = new List<CharacterUnit>();
		protected ResultCode _resultCode = ResultCode.Init;
		bool stepStarted;
		float touchWait;

		protected BattleProcessSupport(GameManager gm)
		{
			this.gm = gm;
		}

		#region accessor basics
		public Phase phase { get; set; }
		public IEnumerable<BuddyUnit> deck { get { return _deck; } }
		public IEnumerable<BuddyUnit> deck2 { get { return Enumerable.Empty<BuddyUnit>(); } }
		public IEnumerable<CharacterUnit> enemies { get { return _enemies; } }
		public virtual IEnumerable<BuddyUnit> view { get { return _deck; } }
		public BuddyUnit[] deckList { get { return _deck; } }
		public List<CharacterUnit> enemyList { get { return _enemies; } }
		public BuddyUnit selectBuddy { get { return currentBuddy; } }
		public bool isAutoMode { get { return true; } }
		public int maxCombo { get; set; }
		public float thinkTime { get; set; }
		public int selectIndex { get { return index; } }
		public virtual int selectDeck { get { return 0; } }
		public virtual bool isSelectedDeck { get { return true; } }
		public bool isBattleStateChange { get { return phase == Phase.Touch; } }
		public int turn { get { return _turn; } }
		public bool selector { get { return phase == Phase.Touch && currentBuddy != null && currentBuddy.isFront; } }
		public bool isNetwork { get { return false; } }
		public bool isMountOffset { get { return false; } }
		public bool isSyncWait { get { return !gm.connecter.isSync && (gm.battleMode == GameConfig.BattleMode.Multi || gm.battleMode == GameConfig.BattleMode.League); } }
		public bool isHostPlayer { get { return true; } }
		public string BossBGM { get { return "BGM_BOSS"; } }
		public int deadBossId { get { return _deadBossId; } }
		public int changeMapId { get { return gm.mapManager.currentMapId; } }
		public ResultCode resultCode { get { return _resultCode; } }
		public int alertHP { get { return gm.currentMaxHP.Value / 4; } }
		public bool blind { set { } }
		#endregion

		#region set up
		public SpriteEffectController CreateStartEffect() { return gm.CreateEffect("DangerStart"); }
		public SpriteEffectController CreateShadowEffect(CharacterUnit unit) { return gm.CreateEffect("Shadow"); }
		public HpBar CreateHpBar() { return HpBar.Create(gm.container ? gm.container.panelRoot : gm.cachedGameObject.transform); }

		public void InterruptedSetUp()
		{
			isInterruptedSetUp = gm.interruptedData.useInterruption;
		}

		public virtual void Initialize()
		{
			phase = Phase.Start;
			gm.SetSelectHP(gm.currentHP, gm.currentMaxHP);
		}

		// Builds the player's deck (front units 0-2, their back partners 3-5) and the first map.
		public virtual IEnumerator StartUp()
		{
			bool arena = gm.battleMode == GameConfig.BattleMode.PvP;
			List<Net.CharaData> team = arena ? ed.getCurrentPvPTeamCharaDatas
				: gm.battleMode == GameConfig.BattleMode.League ? ed.myLeagueTeam.teamCharacters.ToList()
				: isInterruptedSetUp ? gm.interruptedData.startUnits.ToList() : ed.getCurrentTeamCharaDatas.ToList();
			string[] placeOwners = gm.battleMode == GameConfig.BattleMode.Multi ? MultiTeam(team) : null;
			var buddies = new List<BuddyUnit>();
			var buddyOwners = new List<string>();
			for (int i = 0; i < 3; ++i)
			{
				BuddyUnit b = new BuddyUnit();
				b.front = CreatePlayerUnit(i < team.Count ? team[i] : null, gm.currentHP, gm.currentMaxHP);
				b.back = CreatePlayerUnit(i + 3 < team.Count ? team[i + 3] : null, gm.currentHP, gm.currentMaxHP);
				if (!b.front && b.back)
				{
					b.front = b.back;
					b.back = null;
				}
				if (!b.isFront)
					continue;
				b.frame = UnitBattleGuageFrame.Create(b, gm.container ? gm.container.panelHudRoot : gm.cachedGameObject.transform);
				b.frontIconP = new Vector3(-0.6f + 0.4f * buddies.Count, -0.8f, 0f);
				b.backIconP = b.frontIconP + new Vector3(0.15f, -0.15f, 0f);
				b.front.currentBuddy = b;
				b.front.cacheTrans.localPosition = b.frontIconP;
				if (b.isBack)
				{
					b.back.currentBuddy = b;
					b.back.cacheTrans.localPosition = b.backIconP;
				}
				buddies.Add(b);
				if (placeOwners != null)
					buddyOwners.Add(placeOwners[i]);
			}
			_deck = buddies.ToArray();
			owners = placeOwners != null ? buddyOwners.ToArray() : null;
			List<CharacterUnit> all = gm.GetAllMyUnitPlate().ToList();
			foreach (CharacterUnit u in all)
			{
				u.SetConnectBuffs(all);
			}
			gm.currentHP.Value = gm.currentMaxHP.Value;
			if (arena)
			{
				gm.SetPvPParamLife(gm.currentHP, gm.currentMaxHP);
				ed.DamageReset();
			}
			startUnits = team.ToArray();
			yield return gm.StartCoroutine(StartMap());
		}

		// The mission's first map (a resumed battle: the map it was on) with the team and the enemies; a resumed
		// battle takes back its saved state, and the start is saved.
		protected IEnumerator StartMap()
		{
			yield return gm.StartCoroutine(gm.mapManager.StartUp(ed.GetMissionInfo(gm.battleMissionId)));
			if (isInterruptedSetUp && 0 < gm.interruptedData.waveCount)
				yield return gm.StartCoroutine(gm.mapManager.LoadMap(gm.interruptedData.waveCount));
			yield return gm.StartCoroutine(LoadMapUnits());
			if (!isSaved)
				yield break;
			if (isInterruptedSetUp)
				ReflectInterrupted();
			SaveInterrupted();
		}

		// Story and tower battles are saved (the others are played with other players or end at once; the in-app
		// first battle is played again from its start).
		bool isSaved { get { return (gm.battleMode == GameConfig.BattleMode.Normal && !ed.IsInAppFirstBattle) || gm.battleMode == GameConfig.BattleMode.Tower; } }

		// The battle is saved after each action and round (its units, life and chakra, the deck that fights, its
		// map, turn and enemies, the tower teams sent out), so that a restart goes on from there.
		protected void SaveInterrupted()
		{
			Net.BattleInterruptedData data = gm.interruptedData;
			data.useInterruption = false;
			data.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
			data.map.missionId = gm.battleMissionId;
			data.waveCount = gm.mapIndex;
			data.turn = _turn;
			data.maxCombo = maxCombo;
			data.enemies = _enemies.Select(e =>
			{
				CharacterUnit.InterruptedUnit u = new CharacterUnit.InterruptedUnit();
				u.Record(e, e.mapPosition);
				return u;
			}).ToArray();
			data.selectDeck = selectDeck;
			data.isSelectedDeck = isSelectedDeck;
			data.towerUsedTeams = ed.GetUsedTowerTeam().Split(',').Where(t => t != "").Select(uint.Parse).ToArray();
			data.SetSelectBuddys(_deck);
			ed.subMissionAchievementInfo.Record(data.subMissions);
			data.drops = ed.userInfo.dropUnitsData.Select(d => (int)d.chara_id).ToArray();
			data.dropsFloor = ed.userInfo.dropUnitsData.Select(d => (int)d.map_index).ToArray();
			data.item = gm.itemMng.Record();
			gm.process.InterruptedInternal(data);
			data.Save();
		}

		// The saved battle's state back on the units: the team's life, each unit's chakra and place, the
		// enemies' life (the beaten ones leave the field); the sub-missions' counts, the drops and the potions.
		void ReflectInterrupted()
		{
			Net.BattleInterruptedData data = gm.interruptedData;
			_turn = data.turn;
			maxCombo = data.maxCombo;
			ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(ed.GetMissionInfo(gm.battleMissionId).subMission);
			for (int i = 0; i < data.subMissions.Length; ++i)
				ed.subMissionAchievementInfo.Add((GameConfig.SubMissionConditionType)i, data.subMissions[i]);
			ed.userInfo.dropUnitsData = data.drops.Select((id, i) =>
				new Net.DropUnitData { chara_id = (uint)id, map_index = (uint)data.dropsFloor[i] }).ToList();
			gm.itemMng.Reflect(data.item);
			for (int i = 0; i < _deck.Length && i < data.deck.Length; ++i)
			{
				if (!_deck[i].isFront)
					continue;
				data.deck[i].front.Reflect(_deck[i].front);
				ReflectLife(i, data.deck[i].front.life);
				if (_deck[i].isBack)
				{
					data.deck[i].back.Reflect(_deck[i].back);
					_deck[i].back.mapPosition = GameUtility.BackPosition;
				}
			}
			for (int i = 0; i < _enemies.Count && i < data.enemies.Length; ++i)
			{
				CharacterUnit e = _enemies[i];
				data.enemies[i].Reflect(e);
				e.hpBar.SetValue(e.hp, e.maxHp);
				if (!e.isAlive)
				{
					e.hpBar.SetActive(false);
					e.UnMountController();
				}
			}
		}

		// The saved life of the team that the buddy at index is in.
		protected virtual void ReflectLife(int index, int life)
		{
			gm.currentHP.Value = life;
		}

		// The three places of a multi battle belong to the room's players as the battle's slots say (an empty
		// slot to the host); a player's n-th place takes the n-th front unit of its team and its back partner.
		// Fills team by places (fronts 0-2, backs 3-5) and gives each place's user id.
		string[] MultiTeam(List<Net.CharaData> team)
		{
			ExitGames.Client.MultiplayCode.MultiplayManager mpm = SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance;
			string[] places = new string[3];
			var taken = new Dictionary<string, int>();
			team.Clear();
			team.AddRange(new Net.CharaData[6]);
			for (int i = 0; i < 3; ++i)
			{
				string id = mpm.MultiList == null ? ed.getPlayerId.ToString() : mpm.MultiList[i];
				if (id == "0" && mpm.MasterPlayer != null)
					id = mpm.MasterPlayer.UserId;
				List<Net.CharaData> own = ed.GetMultiPlayerTeam(id);
				int n;
				taken.TryGetValue(id, out n);
				taken[id] = n + 1;
				team[i] = n < own.Count ? own[n] : null;
				team[i + 3] = n + 3 < own.Count ? own[n + 3] : null;
				places[i] = id;
			}
			return places;
		}

		CharacterUnit CreatePlayerUnit(Net.CharaData data, EntangledInt life, EntangledInt maxLife)
		{
			if (data == null || data.chara_id == 0)
				return null;
			Unit info = ed.GetUnit(data.chara_id);
			if (info == null)
				return null;
			CharacterUnit u = NewUnit(gm.container ? gm.container.mapInCharaRoot : gm.cachedGameObject.transform);
			u.SetupPlayer(data, info, life, maxLife, false);
			u.SetBossBoost(gm.friendBossBoost);
			if (gm.battleMode == GameConfig.BattleMode.League)
				u.SetRule(ed.GetLeagueBattleRules());
			return u;
		}

		protected static CharacterUnit NewUnit(Transform parent)
		{
			GameObject go = new GameObject("Unit");
			go.transform.parent = parent;
			return go.AddComponent<CharacterUnit>();
		}

		// Places the team shown (the tower: the deck that fights) on the map's deploy floors and creates the map's enemies.
		protected IEnumerator LoadMapUnits()
		{
			Map map = gm.mapManager.map;
			if (gm.container)
				gm.container.map = map;
			int slot = 0;
			foreach (BuddyUnit b in view)
			{
				if (!b.isFront)
					continue;
				if (b.front.isAlive)
				{
					gm.MountMyUnit(b.front, true);
					b.front.mapPosition = map.GetDeployPosition(slot);
					b.front.dir = Vector2.right;
				}
				if (b.isBack)
				{
					gm.MountMyUnit(b.back, false);
					b.back.mapPosition = GameUtility.BackPosition;
				}
				slot++;
			}
			foreach (CharacterUnit e in _enemies)
			{
				if (e)
					UnityEngine.Object.Destroy(e.gameObject);
			}
			_enemies.Clear();
			// In the arena and the league the opponent's team (the league's CPU too) takes the places of the map's enemies.
			List<Net.CharaData> rivals = gm.battleMode == GameConfig.BattleMode.PvP ? RivalTeam()
				: gm.battleMode == GameConfig.BattleMode.League ? ed.otherLeagueTeam.teamCharacters.ToList() : null;
			for (int i = 0; i < gm.mapManager.enemies.Count; ++i)
			{
				MapManager.EnemyEntry entry = gm.mapManager.enemies[i];
				Unit rivalInfo = rivals != null && i < rivals.Count && rivals[i] != null ? ed.GetUnit(rivals[i].chara_id) : null;
				if (rivals != null && rivalInfo == null)
					continue;
				CharacterUnit e = NewUnit(gm.container ? gm.container.mapInCharaRoot : gm.cachedGameObject.transform);
				if (rivalInfo != null)
				{
					e.SetupRival(rivals[i], rivalInfo, rivalHP, rivalMaxHP);
					if (gm.battleMode == GameConfig.BattleMode.League)
						e.SetRule(ed.GetLeagueBattleRules());
				}
				else
					e.SetupEnemy(entry.unit, entry.level, entry.bossId, entry.bossId != 0 ? BossBase.Parts.Body : BossBase.Parts.Invalid);
				e.mapPosition = entry.position;
				e.dir = Vector2.left;
				e.hpBar = CreateHpBar();
				e.MountController();
				if (e.isBoss && SingleObject<BossBattleManager>.instance.IsValidBoss(e))
					SingleObject<BossBattleManager>.instance.CreateBoss(BossBase.Camp.Foe, e, false);
				_enemies.Add(e);
			}
			if (gm.battleMode == GameConfig.BattleMode.PvP)
				gm.SetPvPParamLife(rivalHP, rivalMaxHP);
			foreach (CharacterUnit e in _enemies)
			{
				e.hpBar.SetValue(e.hp, e.maxHp);
			}
			gm.friendBossBoost.MaxTurnFormat();
			yield break;
		}

		// The arena opponent's team by its places (his leader alone when the list had no team).
		List<Net.CharaData> RivalTeam()
		{
			Net.PvPOopponentData o = ed.PvPOopponentData;
			if (o == null)
				return new List<Net.CharaData>();
			if (o.u_chara == null || o.u_chara.Count == 0)
				return new List<Net.CharaData> { new Net.CharaData(o) };
			return o.u_chara.OrderBy(p => int.Parse(p.Key)).Select(p => new Net.CharaData(p.Value)).ToList();
		}

		// The mission's gimmicks show as symbols on the battle screen.
		public void SetMapGimmick()
		{
			gm.gimmickSymbol.InitGimmickData(gm.battleMissionId);
		}
		public virtual void LoadEnd() { }
		public void NextLoadMap() { }
		public void NextLoadEnd() { }
		public bool DisconnectCheck() { return false; }
		public void ReceiveMarker(int index, Vector2 point) { }
		public void ReceiveStamp(int index, int stampId) { }
		// A multi battle takes the aims the other players sent.
		public virtual void Update()
		{
			if (gm.battleMode == GameConfig.BattleMode.Multi)
				gm.connecter.MultiUpdate(true);
		}
		public virtual void PrevFixedUpdate(bool battleUpdate) { }
		public abstract void FixedUpdate(bool battleUpdate);
		public void IsWaveTurn() { }
		// The life gauge's heal sparkle, over the bar.
		public void HealHPBarEffect()
		{
			SpriteEffectController ef = gm.CreateEffect("HealHPBar");
			ef.cachedTransform.position = gm.container.lifeGauge.GetGlobalBarCenterPoint();
			ef.SetPlayEndDestroy(true);
			ef.PlayEffect();
		}
		public void FadeInWhiteBoard() { }
		public void FadeOutWhiteBoard() { }
		public void NextBossSetting(CharacterUnit unit) { }
		public void CallGameOver() { phase = Phase.RefreshGameOver; }

		public void AddComboChakra(GameUtility.IModuleAccessor module)
		{
			maxCombo = Mathf.Max(maxCombo, gm.hitCount);
		}

		public void EmitComboChakra(GameUtility.IModuleAccessor module, Vector2 position)
		{
			AddComboChakra(module);
			CharacterUnit u = module as CharacterUnit;
			if (u)
				gm.EmitComboSphere(u, 2, position);
		}

		public virtual bool BeatOffEnemy(CharacterUnit unit)
		{
			if (unit.hpBar)
				unit.hpBar.SetActive(false);
			unit.UnMountController();
			gm.itemMng.Drop(unit);
			return true;
		}

		public void GiveUpBattleExit()
		{
			_resultCode |= ResultCode.GiveUp;
			phase = Phase.GiveUp;
		}

		public void Report(BattleCompute.ComputeResult result) { }

		public virtual void Destroy()
		{
			if (attack != null)
				attack.Destroy();
			attack = null;
		}
		#endregion

		#region steps (each returns true when its phase is done)
		protected bool StepStart()
		{
			return true;
		}

		// A new round: the living front units act in speed order.
		protected bool StepTurnChange()
		{
			playerOrder.Clear();
			playerOrder.AddRange(_deck.Where(b => b.isFront && b.front.isAlive && b.front.isFieldMount).OrderByDescending(b => b.front.speed));
			gm.OpenSpeedViewer(playerOrder);
			return true;
		}

		protected bool StepPrepared()
		{
			currentBuddy = playerOrder.Count != 0 ? playerOrder[0] : null;
			if (currentBuddy != null)
				playerOrder.RemoveAt(0);
			index = Array.IndexOf(_deck, currentBuddy);
			receiveInfo = null;
			BattleInfoConnecter.ConnectInfo early;
			if (owners != null && currentBuddy != null && earlyInfo.TryGetValue(owners[index], out early))
			{
				earlyInfo.Remove(owners[index]);
				receiveInfo = early;
			}
			touchWait = 0f;
			gm.touchMng.Reset();
			return true;
		}

		// Waits for the player's aim (a touch on the field), or lets the AI aim in auto mode.
		protected bool StepTouch()
		{
			if (receiveInfo.HasValue)
				return true;
			// Another player's buddy waits for that player's aim.
			if (owners != null && owners[index] != ed.getPlayerId.ToString())
				return false;
			CharacterUnit unit = currentBuddy.front;
			Vector2 point;
			if (gm.updateAuto)
			{
				touchWait += Time.deltaTime;
				if (touchWait < thinkTime)
					return false;
				AIThink.Decision d = AI.UnitAI.Think(unit, gm.GetMyUnits(), gm.GetEmUnits());
				unit.attackType = d.attackType;
				point = d.point;
			}
			else if (!gm.touchMng.TakeFieldPoint(out point))
			{
				return false;
			}
			BattleInfoConnecter.ConnectInfo info = new BattleInfoConnecter.ConnectInfo();
			info.px = point.x;
			info.py = point.y;
			info.action = (byte)unit.attackType;
			gm.connecter.SendInfo(info);
			return receiveInfo.HasValue;
		}

		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
		{
			if (owners == null || phase == Phase.Touch && owners[index] == info.userId && !receiveInfo.HasValue)
				receiveInfo = info;
			else if (info.userId != null)
				earlyInfo[info.userId] = info;
		}

		public void Next() { }

		// The current unit runs its attack.
		protected bool StepAction()
		{
			if (attack == null)
			{
				CharacterUnit unit = currentBuddy.front;
				Vector2 point = Vector2.zero;
				BattleInfoConnecter.ConnectInfo info = receiveInfo.Value;
				info.SetVector2(ref point);
				unit.attackType = (CharacterBase.UseAttackType)info.action;
				if (!unit.CanUse(unit.attackType))
					unit.attackType = CharacterBase.UseAttackType.Attack;
				gm.itemMng.Pick(point);
				attack = AttackInfo.Create(unit);
				attack.Setup(unit, point, gm.GetMyUnits(), gm.GetEmUnits());
				gm.SetActionUnit(unit);
				gm.SetFieldSpot(attack.targetList.FirstOrDefault());
			}
			if (!attack.Update())
				return false;
			EndAttack();
			return true;
		}

		void EndAttack()
		{
			gm.SetActionUnit(null);
			gm.SetFieldSpot(null);
			maxCombo = Mathf.Max(maxCombo, gm.hitCount);
			attack = null;
		}

		protected bool StepTurnUpdate()
		{
			if (currentBuddy != null && currentBuddy.isFront)
			{
				currentBuddy.front.TurnUpdate();
				gm.RemoveSpeedIcon(currentBuddy);
			}
			if (isSaved)
				SaveInterrupted();
			return true;
		}

		protected bool StepEnemyPrepared()
		{
			enemyOrder.Clear();
			enemyOrder.AddRange(_enemies.Where(e => e && e.isAlive).OrderByDescending(e => e.speed));
			return true;
		}

		// The enemies act one after another; bound ones lose their turn.
		protected bool StepEnemyAction()
		{
			while (attack == null)
			{
				if (enemyOrder.Count == 0)
					return true;
				CharacterUnit e = enemyOrder[0];
				enemyOrder.RemoveAt(0);
				if (!e.isAlive || !gm.GetMyUnits().Any(u => u.isAlive))
					continue;
				if (e.buff.isBind() || e.gRes.bind)
				{
					e.TurnUpdate();
					continue;
				}
				AIThink.Decision d = AI.UnitAI.Think(e, gm.GetEmUnits(), gm.GetMyUnits());
				e.attackType = d.attackType;
				attack = AttackInfo.Create(e);
				attack.Setup(e, d.point, gm.GetEmUnits(), gm.GetMyUnits());
				gm.SetActionUnit(e);
			}
			if (!attack.Update())
				return false;
			CharacterUnit attacker = attack.attacker;
			EndAttack();
			attacker.TurnUpdate();
			return enemyOrder.Count == 0;
		}

		protected bool StepRefreshWait()
		{
			_turn++;
			gm.friendBossBoost.TurnNext();
			BossBoostRefresh(false);
			gm.itemMng.TurnUpdate();
			gm.UpdateAutoIcon();
			if (isSaved)
				SaveInterrupted();
			return true;
		}

		// The team's boss boosts that act on arrival at a map and at the end of each round. A HealHp
		// boost heals its boostParam1 % of the life once: on arrival for one granted on an earlier
		// map, at a round's end for one granted on this map. FullHeal and FullChakra act once; a
		// Barrier boost gives the units on the field a barrier of boostParam1 for its turns.
		protected void BossBoostRefresh(bool arrival)
		{
			BossBoostData boost = gm.friendBossBoost;
			int heal = arrival ? boost.GetHealHp(gm.mapIndex) : boost.GetFirstHealHp(gm.mapIndex);
			if (boost.IsFullHeal())
				gm.DamageHeal_Full();
			else if (0 < heal)
				gm.DamageHeal(Mathf.CeilToInt(gm.currentMaxHP.Value * heal * 0.01f));
			bool fullChakra = boost.IsFullChakra();
			int barrier, turn;
			bool isBarrier = boost.IsBarrier(out barrier, out turn);
			foreach (CharacterUnit u in gm.GetAllMyUnitPlate())
			{
				if (fullChakra)
					u.AddChakra(CharacterUnit.MaxChakra);
				if (isBarrier && u.isFieldMount)
					u.buff.AddBuff(BattleCompute.BuffType.Barrier, barrier, turn);
			}
		}

		// Goes to next unless the battle is decided: all enemies down moves to the next map (or
		// the clear), the team's life at 0 ends in game over.
		protected void CheckDestroyToNextPhase(Phase next)
		{
			if (gm.currentHP.Value <= 0)
			{
				phase = Phase.RefreshGameOver;
				return;
			}
			if (!_enemies.Any(e => e && e.isAlive))
			{
				phase = gm.mapManager.isLastMap ? Phase.RefreshGameClear : Phase.NextFloor;
				return;
			}
			phase = next;
		}

		// Loads the next map of the mission with its enemies.
		protected bool StepNextFloor()
		{
			if (!stepStarted)
			{
				stepStarted = true;
				gm.StartCoroutine(NextFloorRoutine());
			}
			if (gm.loadQueue.Count != 0 || loadingFloor)
				return false;
			stepStarted = false;
			return true;
		}

		bool loadingFloor;

		IEnumerator NextFloorRoutine()
		{
			loadingFloor = true;
			gm.itemMng.Clear();
			yield return gm.StartCoroutine(gm.mapManager.LoadMap(gm.mapIndex + 1));
			yield return gm.StartCoroutine(LoadMapUnits());
			gm.NextFloorAbilityUnit();
			gm.DamageHeal_Map();
			BossBoostRefresh(true);
			gm.UpdateMapFloorLabel();
			loadingFloor = false;
		}

		protected bool StepGameClear()
		{
			if (!stepStarted)
			{
				stepStarted = true;
				_resultCode |= ResultCode.Victory;
				gm.CloseSpeedViewer();
				gm.clearMng.GameClear();
				gm.UpdateAutoIcon();
			}
			return false;
		}

		protected bool StepGameOver()
		{
			if (!stepStarted)
			{
				stepStarted = true;
				_resultCode |= ResultCode.Defeat;
				gm.CloseSpeedViewer();
				gm.timeMng.SetTime_Failed(true);
				gm.failedMng.GameOver();
			}
			return false;
		}

		protected bool StepGiveUp()
		{
			if (!stepStarted)
			{
				stepStarted = true;
				gm.GiveUpBattleExit();
			}
			return false;
		}

		// Back into the battle after a continue.
		protected bool StepRecovery()
		{
			stepStarted = false;
			_resultCode = ResultCode.Init;
			return true;
		}

		protected void PreBuddyLastUpdate()
		{
			if (attack != null)
			{
				attack.Destroy();
				EndAttack();
			}
		}

		protected void CloseCharaDetail()
		{
			if (gm.bpMng)
				gm.bpMng.CloseCharaDetail();
		}
		#endregion

		#region potions
		// Heal potions restore 10 / 20 / 30 % of the team's life by rank.
		protected void GetPotion_Heal(GameUtility.ItemLevelType level, Vector2 position)
		{
			int heal = Mathf.CeilToInt(gm.currentMaxHP.Value * 0.1f * ((int)level + 1));
			gm.EmitHealLabel(heal, position);
			gm.currentHP.Value = Mathf.Min(gm.currentMaxHP.Value, gm.currentHP.Value + heal);
		}

		// Chakra potions give 1 / 2 / 3 chakra to every front unit by rank.
		protected void GetPotion_Chakra(GameUtility.ItemLevelType level, Vector2 position)
		{
			foreach (CharacterUnit u in gm.GetMyUnits())
			{
				u.AddChakra((int)level + 1);
			}
		}

		// Range potions widen the attack circles of every unit of the team by 20 / 40 / 60 % by rank.
		protected void GetPotion_Range(GameUtility.ItemLevelType level)
		{
			foreach (CharacterUnit u in gm.GetAllMyUnitPlate())
			{
				u.SetRangeRate(1f + 0.2f * ((int)level + 1));
			}
		}

		protected void GetPotion_RangeEffect(GameUtility.ItemLevelType level, Vector2 position)
		{
			PlayMyUnitsEffect("RangeUp");
		}

		protected void GetPotion_Dispel(GameUtility.ItemLevelType level)
		{
			foreach (CharacterUnit u in gm.GetAllMyUnitPlate())
			{
				u.buff.ResetDebuff();
			}
		}

		protected void GetPotion_DispelEffect(GameUtility.ItemLevelType level, Vector2 position)
		{
			PlayMyUnitsEffect("Dispel");
		}

		// An effect over each unit on the field that plays once.
		void PlayMyUnitsEffect(string effectName)
		{
			foreach (CharacterUnit u in gm.GetMyUnits())
			{
				SpriteEffectController ef = gm.CreateEffect(effectName);
				u.AttachHealEffectFakeTrans(ef);
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
			}
		}

		// The units the battle started with.
		public virtual void InterruptedInternal(Net.BattleInterruptedData data)
		{
			data.startUnits = startUnits;
		}
		#endregion
	}

	// The normal battle: player turns, enemy turns, maps one after another.
	private class BattleProcessNormal : BattleProcessSupport, IBattleProcessAccessor
	{
		// The potions go through the tower process's switch; their effects act on the battle through gm.
		readonly BattleProcessTower potions;

		public BattleProcessNormal(GameManager gm) : base(gm)
		{
			thinkTime = 0.5f;
			potions = new BattleProcessTower(gm);
		}

		public void UsePotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel) { potions.UsePotion(type, itemLevel); }
		public void GetPotion(BattleItemManager.PotionType type, GameUtility.ItemLevelType itemLevel, Vector2 position) { potions.GetPotion(type, itemLevel, position); }

		public override void FixedUpdate(bool battleUpdate)
		{
			if (!battleUpdate || gm.changeMng.isChange() || gm.unitAction.size != 0)
				return;
			switch (phase)
			{
			case Phase.Start: if (StepStart()) phase = Phase.TurnChange; break;
			case Phase.TurnChange: if (StepTurnChange()) CheckDestroyToNextPhase(Phase.Prepared); break;
			case Phase.Prepared:
				if (!StepPrepared())
					break;
				if (currentBuddy == null)
					phase = Phase.EnemyPrepared;
				else
					phase = currentBuddy.front.buff.isBind() || currentBuddy.front.gRes.bind ? Phase.Bind : Phase.Touch;
				break;
			case Phase.Touch: if (StepTouch()) phase = Phase.Action; break;
			case Phase.Action: if (StepAction()) phase = Phase.TurnUpdate; break;
			case Phase.Bind: phase = Phase.TurnUpdate; break;
			case Phase.TurnUpdate:
				if (StepTurnUpdate())
					CheckDestroyToNextPhase(playerOrder.Count != 0 ? Phase.Prepared : Phase.EnemyPrepared);
				break;
			case Phase.EnemyPrepared: if (StepEnemyPrepared()) phase = Phase.EnemySetUp; break;
			case Phase.EnemySetUp: phase = Phase.EnemyAction; break;
			case Phase.EnemyAction:
				StepEnemyAction();
				if (attack == null && enemyOrder.Count == 0)
					phase = Phase.EnemyEnd;
				else if (gm.currentHP.Value <= 0 && attack == null)
					phase = Phase.EnemyEnd;
				break;
			case Phase.EnemyEnd: CheckDestroyToNextPhase(Phase.RefreshWait); break;
			case Phase.RefreshWait: if (StepRefreshWait()) phase = Phase.TurnChange; break;
			case Phase.NextFloor: if (StepNextFloor()) phase = Phase.TurnChange; break;
			case Phase.RefreshGameClear: phase = Phase.GameClear; break;
			case Phase.GameClear: StepGameClear(); break;
			case Phase.RefreshGameOver: phase = Phase.GameOver; break;
			case Phase.GameOver: StepGameOver(); break;
			case Phase.GiveUp: StepGiveUp(); break;
			case Phase.Recovery: if (StepRecovery()) phase = Phase.RefreshWait; break;
			}
		}
	}
}
