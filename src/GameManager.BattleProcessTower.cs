/*
 * Runs the tower-mode battle inside GameManager as a phase state machine. It covers three teams of
 * three buddies, held flat in _deck, where team t slot i sits at t*3+i. StartDeck registers
 * callbacks with btMng, ChangeDeck refreshes what the player is viewing, and SelectDeck commits a
 * team. A team switch teleports the outgoing front units out, records each finished slot as a bit
 * in changeBit, and once all three bits are set ReloadUnitWaitSync reloads the map and MemberIn
 * walks the new team in. NextPhase is the one place phase advances, and the steps here call it
 * when they finish; boss boosts, potions and team defeat are handled alongside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AI;
using AIThink;
using GameBattle;
using Terms = GameBattle.Script.Terms;
using DropItemGrant = Net.DropItemGrant;

public partial class GameManager : MonoBehaviour
{
	#region タワー専用
	private partial class BattleProcessTower : BattleProcessSupport, IBattleProcessAccessor
	{
		/// <summary>
		/// 編成マーカーを更新
		/// </summary>
		private void UpdateDeployMarker(int setDeckId)
		{
			// When resuming an interrupted battle whose deck was already chosen, the id is forced
			// to -1 so every marker is hidden.
			if (isInterruptedSetUp && gm.interruptedData.isSelectedDeck) { setDeckId = -1; }

			// Walks slots 2 down to 0. A negative id hides all three markers; otherwise, for
			// example, setDeckId 1 reads _deck[3], _deck[4] and _deck[5].
			for (int i = 2; 0 <= i; --i) {
				if (setDeckId < 0) { deployMarkers[i].SetActive(false); continue; }

				//陣形に選択したキャラがいるとマーカーを表示する
				GameManager.BuddyUnit unit = _deck[(setDeckId * 3) + i];
				// A marker is visible only while that slot has a front unit.
				deployMarkers[i].SetActive(unit.isFront);
			}
		}

		/// <summary>
		/// 通信で得た情報を受け取る
		/// </summary>
		public void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
		{
			// Only the most recent info is kept; each call overwrites the previous one.
			receiveInfo = info;
		}

		/// <summary>
		/// 入力で次に進める
		/// </summary>
		public void Next()
		{
		}

		public override bool BeatOffEnemy(CharacterUnit unit)
		{
			// Only one boss kill is recorded until BossBoostGet clears _deadBossId back to 0; any
			// further kill just takes the base behaviour.
			if (_deadBossId != 0) { return base.BeatOffEnemy(unit); }

			// Ordinary enemies (bossId 0) and destructible boss parts never grant a boost.
			if (unit.bossId == 0) { return base.BeatOffEnemy(unit); }
			if (unit.bossParts == BossBase.Parts.Destructible) { return base.BeatOffEnemy(unit); }

			// The boost is stored against the current map index before the base handling runs.
			gm.friendBossBoost.SetBoost(btMng.GetBossBoost(unit.bossId), gm.mapIndex);
			_deadBossId = unit.bossId;

			return base.BeatOffEnemy(unit);
		}

		/// <summary>
		/// Using a Heal or Chakra potion does nothing here; their work happens in GetPotion, which
		/// has a position. Range and dispel potions act both on use and again when the effect
		/// lands.
		/// </summary>
		public void UsePotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel)
		{
			switch (type) {
			case BattleItemManager.PotionType.Heal: break;
			case BattleItemManager.PotionType.Chakra: break;
			case BattleItemManager.PotionType.ChangeRange: GetPotion_Range(itemLevel); break;
			case BattleItemManager.PotionType.ResetDebuff: GetPotion_Dispel(itemLevel); break;
			}
		}

		public void GetPotion(BattleItemManager.PotionType type,
			GameBattle.GameUtility.ItemLevelType itemLevel, Vector2 position)
		{
			switch (type) {
			case BattleItemManager.PotionType.Heal: GetPotion_Heal(itemLevel, position); break;
			case BattleItemManager.PotionType.Chakra: GetPotion_Chakra(itemLevel, position); break;
			case BattleItemManager.PotionType.ChangeRange: GetPotion_RangeEffect(itemLevel, position); break;
			case BattleItemManager.PotionType.ResetDebuff: GetPotion_DispelEffect(itemLevel, position); break;
			}
		}

		public void InterruptedInternal(Net.BattleInterruptedData interruptedData)
		{
			// Saves the current myDeck as the units to restore when the battle is resumed.
			interruptedData.startUnits = myDeck;
		}

		/// <summary>
		/// Adds hp to team i's running HP and returns the shared EntangledInt itself, so passing 0
		/// simply reads it.
		/// </summary>
		private EntangledInt GetHP(int i, int hp)
		{
			deckHP[i].Value += hp;
			return deckHP[i];
		}

		/// <summary>
		/// Same accumulate-and-return pattern as GetHP, applied to team i's maximum HP.
		/// </summary>
		private EntangledInt GetMaxHP(int i, int hp)
		{
			deckMaxHP[i].Value += hp;
			return deckMaxHP[i];
		}

		/// <summary>
		/// 開始時のデッキ設定
		/// </summary>
		private void StartDeck(int index)
		{
			// deckIdx is the team actually fighting, kept separate from viewDeckIdx, which is only
			// the team on display.
			unchecked { deckIdx = index; }
			// btMng reports 1-based team numbers, so 1 is subtracted. The first callback previews
			// a team; the second commits it.
			btMng.SetSelectTeamCallback(
				(uint number) => { ChangeDeck((int)number - 1); },
				(uint number) => { SelectDeck((int)number - 1); }
			   );
			// The zero-based index is converted back to btMng's 1-based numbering, e.g. index 0
			// selects team 1.
			btMng.ChangeTeam((uint)(index + 1));
			ChangeDeck(index);
		}

		/// <summary>
		/// 編成キャラの表示デッキ切り替え (投編成中や開始時)
		/// </summary>
		private void ChangeDeck(int index)
		{
			viewDeckIdx = index;
			ShowDeckFrames();
			gm.SetSelectHP(deckHP[index], deckMaxHP[index]);
			ed.UpdateUsedTowerTeam((uint)(index + 1));

			// While waiting in ChangeWait the markers follow the viewed team. Otherwise btMng is
			// put back on the fighting team whenever the view differs, and markers appear only
			// during ChangeDeck.
			if (phase == GameManager.Phase.ChangeWait) {
				UpdateDeployMarker(index);
			} else {
				if (index != deckIdx) { btMng.ChangeTeam((uint)(deckIdx + 1)); }
				UpdateDeployMarker((phase == GameManager.Phase.ChangeDeck) ? index : -1);
			}
		}

		/// <summary>
		/// 編成決定後 実際のバトルデッキ切り替え
		/// </summary>
		private void SelectDeck(int index)
		{
			// The first NextPhase moves ChangeDeck to ChangeWait, which ChangeDeck at the end
			// relies on to update markers for the new team.
			NextPhase();
			CloseCharaDetail();

			// Re-selecting the team already fighting needs no teleport. A sortie effect plays
			// unless the choice was automatic, and a second NextPhase advances past ChangeWait
			// straight away.
			if (deckIdx == index) {
				if (!btMng.isAutoSelected) {
					SpriteEffectController effect = gm.CreateSortiePressEffect();
					effect.SetPlayEndDestroy(true);
					effect.PlayEffect();
				}
				gm.UpdateAutoIcon(true);
				NextPhase();
				UpdateDeployMarker(-1);
				return;
			}

			//表示編成の更新も止める。
			this.index = -1;
			//パーツが決まったフラグ
			//このフラグが立った順に陣形を決定する
			//3bit共に立ったら陣形の決定を行う
			changeBit = 0;
			PreBuddyLastUpdate();
			currentBuddy = null;
			//コマンドが決定されたらフラグを降ろし停止させる
			int lastIdx = deckIdx;
			// lastIdx keeps the outgoing team, so the teleports and the reload still act on its
			// units after deckIdx moves to the new one.
			deckIdx = index;

			// Slot i owns bit 1<<i (1, 2, 4). A living front unit teleports to BackPosition and
			// sets its bit on arrival; any other slot sets its bit at once. For example, with slot
			// 1 alone alive, bits 1 and 4 are set in the loop and the teleport's arrival brings
			// changeBit to 7.
			for (int i = 0; i < 3; ++i) {
				// bitI is declared inside the loop, so each teleport callback captures its own
				// bit.
				int bitI = 0x01 << i;
				GameManager.BuddyUnit buddy = _deck[(lastIdx * 3) + i];
				if (buddy.isFront && buddy.front.isAlive) {
					CharacterUnit.TeleportUnitData data = new CharacterUnit.TeleportUnitData(
						buddy.front, 0.0f, () => { return EndTeleport(bitI, buddy, lastIdx); });
					data.exitPoint = GameBattle.GameUtility.BackPosition;
					gm.unitAction.Add(data);
					gm.tempUnitUpdate.Add(buddy.front);
				} else {
					EndTeleport(bitI, buddy, lastIdx);
				}
			}

			// The change sound plays only when at least one teleport was queued.
			if (0 != gm.unitAction.size) {
				gm.audioMng.SE_UI_play(AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO,
					SingleObject<ExternalData>.instance.getSEVolume, false);
			}

			ChangeDeck(index);
		}

		/// <summary>
		/// Always returns false. The reload coroutine starts only on the call that completes mask
		/// 0x07, so it runs once per switch.
		/// </summary>
		private bool EndTeleport(int bit, BuddyUnit endBuddy, int lastIdx)
		{
			changeBit |= bit;
			if (changeBit != 0x07) { return false; }

			gm.StartCoroutine(ReloadUnitWaitSync(lastIdx));
			return false;
		}

		private IEnumerator ReloadUnitWaitSync(int lastIdx)
		{
			// Waits until every queued unit action, including the teleports, has finished.
			while (0 != gm.unitAction.size) { yield return null; }

			gm.tempUnitUpdate.Clear();
			for (int i = 0; i < 3; ++i) {
				int index = (lastIdx * 3) + i;
				GameManager.BuddyUnit buddy = _deck[index];
				// Sprite controllers of the outgoing team are removed before the map reload.
				if (buddy.isFront) { buddy.front.RemoveSpriteController(); }
				if (buddy.isBack) { buddy.back.RemoveSpriteController(); }
			}
			// The reload coroutine is stepped by hand with its yields forwarded, so MemberIn runs
			// only after loading completes.
			IEnumerator rout = gm.LoadCoroutine(gm.ReloadMap());
			while (rout.MoveNext()) { yield return rout.Current; }

			MemberIn();
			gm.UpdateAutoIcon();
			// This single advance matches the second NextPhase of the same-team path in
			// SelectDeck.
			NextPhase();
		}

		/// <summary>
		/// Living front units are mounted, placed on deploy floor i and walk in from the left. The
		/// start x is max(target.x - width, -0.6 * width); with width 1000 and target x 200 that
		/// gives max(-800, -600) = -600. Back units are mounted at BackPosition without moving, and
		/// dead front units are left unmounted.
		/// </summary>
		private void MemberIn()
		{
			for (int i = 0; i < 3; ++i) {
				GameManager.BuddyUnit buddy = _deck[(deckIdx * 3) + i];
				if (buddy.isFront) {
					CharacterUnit unit = buddy.front;
					if (unit.isAlive) {
						gm.MountMyUnit(unit, true);
						unit.MountController();

						Vector2 mapPosition = GameManager.MapToAreaCenter(Map.ToPosition(gm.container.map.deployFloors[i]));
						unit.mapPosition = mapPosition;
						Vector2 entryPoint = mapPosition;

						float virtualWidth = SystemConfig.virtualScreenHeight * gm.screenRate;
						entryPoint.x = Mathf.Max(entryPoint.x - virtualWidth, -virtualWidth * 0.6f);
						gm.unitAction.Add(new CharacterUnit.MoveUnitData(unit, entryPoint,
							unit.mapPosition, false, (u) => {
								// On arrival the unit is registered with AddPushUnit and set to
								// idle.
								gm.AddPushUnit(u);
								u.AnimIdle();
							})
						);
					}
				}
				if (buddy.isBack) {
					CharacterUnit unit = buddy.back;
					gm.MountMyUnit(unit, false);
					unit.mapPosition = GameBattle.GameUtility.BackPosition;
				}
			}
		}

		//タワーが全滅した時(次に進める)を押した時(結果が押せるようになった時)
		private void UpdateGameOverTowerSetup()
		{
			// Opens the all-teams-defeated confirmation, then moves to GameOverTower, which polls
			// it.
			btMng.OpenDefeatAllTeamsConfirmWindow();
			NextPhase();
		}

		//確認ウィンドウが閉じるまで待つ。
		private void UpdateGameOverTower()
		{
			// Polled each update; the phase advances only once the window has closed.
			if (!btMng.IsOpenDefeatAllTeamsConfirmWindow())
				NextPhase();
		}

		#region ResultFailed
		private void UpdateDefeat()
		{
			// The first call starts the failure: timer in failed mode, defeat sequence, team
			// marked as defeated. Later calls only update defeatMng.
			if (!defeatMng.IsFailed()) {
				gm.timeMng.SetTime_Failed(true);
				defeatMng.GameDefeat();
				ed.DefeatUsedTowerTeam();
			}
			defeatMng.Update();
		}

		/// <summary>
		/// Undoes the failure state from UpdateDefeat and sets isMapDefeat before advancing.
		/// </summary>
		private void DefeatEnd()
		{
			PreBuddyLastUpdate();
			defeatMng.Continue();
			gm.timeMng.SetTime_Failed(false);
            isMapDefeat = true;
            NextPhase();
		}
		#endregion

		/// <summary>
		/// 自分のデッキを返す
		/// </summary>
		private IEnumerable<GameManager.BuddyUnit> GetIndexDeck(int idx)
		{
			// Yields up to three buddies of team idx and stops at the end of _deck, so a team past
			// the end yields fewer or none.
			for (int i = 0, d = idx * 3; i < 3; ++i) {
				if ((d + i) >= _deck.Length) { break; }
				yield return _deck[d + i];
			}
		}

		/// <summary>
		/// ボスブースター獲得
		/// </summary>
		private bool BossBoostGet()
		{
			// Event battles never grant boosts and report not-ready.
			if (isEvent) { return false; }

			// bossId is copied into a local because _deadBossId is cleared before the effect's
			// destroy callback opens the window.
			if (0 < _deadBossId) {
				int bossId = _deadBossId;
				gm.floorEffect = gm.CreateBoostGetEffect();
				gm.floorEffect.PlayEffect();
				gm.floorEffect.SetPlayEndDestroy(true);
				gm.floorEffect.SetActive(true);
				gm.floorEffect.SetDestroyEndCallback(() => { OpenBoostWindow(bossId); });
				_deadBossId = 0;
			}
			// Ready only when no floor effect remains and the boost window is closed. Unity's bool
			// conversion treats a destroyed effect as absent.
			return !gm.floorEffect && !btMng.IsOpenBossBoostWindow();
		}

		private void OpenBoostWindow(int bossId)
		{
			btMng.OpenBossBoostWindow(bossId);
			// dialogWait is set as the boost window opens.
			dialogWait = true;
		}

		/// <summary>
		/// Phases that end a step (WaveAtkEnd, TurnChange, TurnUpdate, EnemyEnd) go through
		/// CheckDestroyToNextPhase with their intended next phase. GameClear and any phase not
		/// listed stay unchanged.
		/// </summary>
		private void NextPhase()
		{
			switch (phase) {
			case GameManager.Phase.Start:
				// A resumed battle whose deck is already chosen skips team selection and goes to
				// TurnChange.
				if (isInterruptedSetUp && gm.interruptedData.isSelectedDeck) {
					phase = GameManager.Phase.TurnChange;
				} else {
					phase = GameManager.Phase.ChangeDeck;
				}
				break;
			case GameManager.Phase.ChangeDeck: phase = GameManager.Phase.ChangeWait; break;
			case GameManager.Phase.ChangeWait: phase = GameManager.Phase.ChangeStart; break;
			case GameManager.Phase.ChangeStart: phase = GameManager.Phase.RefreshWait; break;

			case GameManager.Phase.WaveSetup: phase = GameManager.Phase.WaveAttack; break;
			case GameManager.Phase.WaveAttack: phase = GameManager.Phase.WaveAtkEnd; break;
			case GameManager.Phase.WaveAtkEnd: CheckDestroyToNextPhase(GameManager.Phase.TurnChange); break;

			case GameManager.Phase.TurnChange: CheckDestroyToNextPhase(GameManager.Phase.Prepared); break;
			case GameManager.Phase.Prepared:
				// currentBuddy must be set here. A front unit that is not bound takes Touch and
				// Action; any other case goes through Bind straight to TurnUpdate.
				if (currentBuddy.isFront && !currentBuddy.front.buff.isBind()) {
					phase = GameManager.Phase.Touch;
				} else {
					phase = GameManager.Phase.Bind;
				}
				break;
			case GameManager.Phase.Touch: phase = GameManager.Phase.Action; break;
			case GameManager.Phase.Action: phase = GameManager.Phase.TurnUpdate; break;
			case GameManager.Phase.Bind: phase = GameManager.Phase.TurnUpdate; break;
			case GameManager.Phase.TurnUpdate: CheckDestroyToNextPhase(GameManager.Phase.EnemyPrepared); break;

			case GameManager.Phase.EnemyPrepared: phase = GameManager.Phase.EnemySetUp; break;
			case GameManager.Phase.EnemySetUp: phase = GameManager.Phase.EnemyAction; break;
			case GameManager.Phase.EnemyAction: phase = GameManager.Phase.EnemyEnd; break;
			case GameManager.Phase.EnemyEnd: CheckDestroyToNextPhase(GameManager.Phase.RefreshWait); break;

			case GameManager.Phase.RefreshWait: phase = GameManager.Phase.WaveSetup; break;
			case GameManager.Phase.RefreshGameClear: phase = GameManager.Phase.GameClear; break;
			// If any team still has HP above 0 the phase becomes TeamDefeat, then ChangeDeck to
			// pick another team. For example HPs {0, 120, 0} give TeamDefeat; all zero ends the
			// tower.
			case GameManager.Phase.RefreshGameOver:
				for (int i = 2; 0 <= i; --i) {
					if (deckHP[i].Value <= 0) { continue; }
					phase = GameManager.Phase.TeamDefeat;
					return;
				}
				phase = GameManager.Phase.GameOverTowerSetup;
				break;
			case GameManager.Phase.NextFloor: phase = GameManager.Phase.Start; break;
			case GameManager.Phase.GameClear: break;

			case GameManager.Phase.GiveUp: phase = GameManager.Phase.Recovery; break;
			case GameManager.Phase.GameOverTowerSetup: phase = GameManager.Phase.GameOverTower; break;
			case GameManager.Phase.GameOverTower: phase = GameManager.Phase.GameOver; break;
			case GameManager.Phase.GameOver: phase = GameManager.Phase.Recovery; break;
			case GameManager.Phase.TeamDefeat: phase = GameManager.Phase.ChangeDeck; break;
			case GameManager.Phase.Recovery: phase = GameManager.Phase.RefreshWait; break;
			}
		}

		/// <summary>
		/// Tower mode reports nothing and has no cleanup of its own.
		/// </summary>
		public void Report(BattleCompute.ComputeResult result) { }

		public void Destroy() { }

		/// <summary>
		/// 編成マーカー
		/// </summary>
		private class DeployMarker
		{
			/// <summary>
			/// Front and back effects are created on first use and reused after that.
			/// </summary>
			private SpriteEffectController front;
			private SpriteEffectController back;
			/// <summary>
			/// Remembers the last requested visibility so InitEffect can apply it to effects set up
			/// later.
			/// </summary>
			private bool enabled;

			/// <summary>
			/// Re-initialises both effects on every call and syncs the front effect to syncEffect
			/// when one is given. It returns syncEffect if passed, otherwise its own front effect,
			/// so later markers can be chained to the first.
			/// </summary>
			public SpriteEffectController DeployCreate(GameManager gm, SpriteEffectController syncEffect, int index)
			{
				front = front ?? gm.CreateDeployFrontMarkerEffect();
				back = back ?? gm.CreateDeployBackMarkerEffect();
				InitEffect(front, index);
				InitEffect(back, index);
				if (syncEffect) { front.SetSyncPlayer(syncEffect); }
				return syncEffect ?? front;
			}

			public void SetDeployPosition(IVector2 deployFloor)
			{
				// Both effects share the floor's area-centre position with Y flipped.
				Vector2 position = Vector2Extensions.FlipY(GameManager.MapToAreaCenter(Map.ToPosition(deployFloor)));
				front.cachedTransform.localPosition = position;
				back.cachedTransform.localPosition = position;
			}

			public void SetActive(bool enabled)
			{
				if (front) { front.SetActive(enabled); }
				if (back) { back.SetActive(enabled); }
				this.enabled = enabled;
			}

			private void InitEffect(SpriteEffectController ef, int index)
			{
				// Each effect is offset by two frames, started at its label index and shown or
				// hidden to match the stored state.
				ef.OffsetFrame(2);
				ef.PlayEffectLabelNext(ref index, true);
				ef.SetActive(enabled);
			}
		}
	}
	#endregion
	/// <summary>
	/// Members the GameManager reaches through the active battle process; BattleProcessTower is one
	/// implementer.
	/// </summary>
	private interface IBattleProcessAccessor
	{
		IEnumerable<GameManager.BuddyUnit> deck { get; }
		IEnumerable<GameManager.BuddyUnit> deck2 { get; }
		IEnumerable<CharacterUnit> enemies { get; }
		IEnumerable<GameManager.BuddyUnit> view { get; }

		GameManager.BuddyUnit[] deckList { get; }
		List<CharacterUnit> enemyList { get; }

		GameManager.BuddyUnit selectBuddy { get; }

		bool isAutoMode { get; }

		int maxCombo { get; set; }

		float thinkTime { get; set; }

		int selectIndex { get; }

		int selectDeck { get; }

		GameManager.Phase phase { get; set; }

		bool isSelectedDeck { get; }

		bool isBattleStateChange { get; }

		int turn { get; }

		bool selector { get; }

		bool isNetwork { get; }

		bool isMountOffset { get; }

		bool isSyncWait { get; }

		bool isHostPlayer { get; }

		string BossBGM { get; }

		int deadBossId { get; }

		int changeMapId { get; }

		GameManager.ResultCode resultCode { get; }

		/// <summary>
		/// 体力が危険状態の開始時に行われるエフェクトを作成する
		/// </summary>
		SpriteEffectController CreateStartEffect();

		/// <summary>
		/// 影エフェクト作成
		/// </summary>
		SpriteEffectController CreateShadowEffect(CharacterUnit unit);

		void InterruptedSetUp();

		/// <summary>
		/// update開始時に実行
		/// </summary>
		void Initialize();

		/// <summary>
		/// 初回に呼び出される
		/// </summary>
		IEnumerator StartUp();

		void SetMapGimmick();

		void LoadEnd();

		void NextLoadMap();

		void NextLoadEnd();

		bool DisconnectCheck();

		void ReceiveMarker(int index, Vector2 point);

		void ReceiveStamp(int index, int stampId);

		int alertHP { get; }

		void PrevFixedUpdate(bool battleUpdate);

		void Update();

		void FixedUpdate(bool battleUpdate);

		/// <summary>
		/// 通信で得た情報を受け取る
		/// </summary>
		void ReceiveInfo(BattleInfoConnecter.ConnectInfo info);

		/// <summary>
		/// 入力で次に進める
		/// </summary>
		void Next();

		/// <summary>
		/// ポーションを使用
		/// </summary>
		void UsePotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel);

		/// <summary>
		/// ポーションのエフェクトが終了した時
		/// </summary>
		void GetPotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel, Vector2 position);

		void InterruptedInternal(Net.BattleInterruptedData interruptedData);

		void IsWaveTurn();

		void HealHPBarEffect();

		bool blind { set; }

		void AddComboChakra(GameBattle.GameUtility.IModuleAccessor module);

		void EmitComboChakra(GameBattle.GameUtility.IModuleAccessor module, Vector2 position);

		bool BeatOffEnemy(CharacterUnit unit);

		void FadeInWhiteBoard();

		void FadeOutWhiteBoard();

		void NextBossSetting(CharacterUnit unit);

		void CallGameOver();

		void GiveUpBattleExit();

		void Report(BattleCompute.ComputeResult result);

		void Destroy();

		#region	生成
		HpBar CreateHpBar();
		#endregion
	}

	#region Data
	public interface ITask
	{
		bool isEnd { get; }

		/// <summary>
		/// LoadAllObject以降に呼び出される
		/// </summary>
		void Setup();

		/// <summary>
		/// Update開始直後に毎フレーム呼び出される
		/// </summary>
		void UpdateReset();

		/// <summary>
		/// update時に呼び出される
		/// </summary>
		void Update();

		/// <summary>
		/// 終了時の処理
		/// </summary>
		void Final();
	}

	/// <summary>
	/// Every value except Init is a distinct bit, so codes can be combined with OR and tested with
	/// masks.
	/// </summary>
	public enum ResultCode : ushort
	{
		Init = 0x00,

		Victory = 0x01,
		Defeat = 0x02,
		Draw = 0x04,
		TurnLimit = 0x10,
		LeagueCPU = 0x20,

		Disconnect = 0x1000,
		EnemyDisconnect = 0x2000,
		GiveUp = 0x4000,
		EnemyGiveUp = 0x8000
	}

	public enum Phase
	{
		Start,            //初回専用
		ChangeDeck,       //デッキ入切り替え
		ChangeWait,       //陣形入り切り待ち
		ChangeStart,      //選択キャラ決定後(インタラプト)
		WaveSetup,        //全体攻撃直前状態
		WaveAttack,       //全体攻撃
		WaveAtkEnd,       //ポインタ待ち
		StepSetup,        //乱数の継続
		StepReady,
		StepUpdate,       //先制順決定
		TurnChange,       //普通には実行されないインタラプト
		Prepared,         //行動前
		Touch,
		Action,
		Bind,
		TurnUpdate,
		EnemyPrepared,    //相手の行動前
		EnemySetUp,       //敵行動前 通信待ちにのみ使用
		EnemyAction,      //相手の行動
		EnemyEnd,         //相手の行動後
		
		RefreshWait,      //ターン終了処理後
		RefreshGameOver,	//全員死亡後
		RefreshGameClear,	//王死亡後			
		RefreshVSResult,	//マルチバトル対戦中及び、NPCBOSS対戦中
		NextFloor,

		GameClear,        //フィニッシュ
		GameOverTowerSetup,		//タワーの全滅
		GameOverTower,		//全滅確認中
		GameOver,
		VSResult,         //マルチバトル死亡及び終了時 に同時に初期化されるフェイズ
		TeamDefeat,				//敗北してるチームの時
		GiveUp,
		Recovery,         //フリーズ解除用
	}

	private enum ProgressStartLoad
	{
		Start,
		Sync,
		Setting,
		MarkerMng,
		ActionMng,
		TouchMng,
		LabelMng,
		WaveMng,
		ChangeMng,
		ClearMng,
		FailedMng,
		ScreenMng,
		TimeMng,
		BoostMng,
		ItemMng,
		ConnectMng,
		InterruptedData,
		MapManager,
		Unit,
		BackUnit,

		/// <summary>
		/// Max aliases BackUnit, so it is the last valid step rather than a count.
		/// </summary>
		Max = BackUnit,
	}

	private enum ProgressNextLoadMap : int
	{
		Start = 0,
		LoadMap,
		InterruptedData,
		MarkerMng,
		BGM,
		Unit,
		BackUnit,
		MapManager,
		LoadAll,
		Setting,

		/// <summary>
		/// Max aliases Setting, the final step, rather than being a count.
		/// </summary>
		Max = Setting,
	}

	/// <summary>
	/// LostManager内に存在したいクラス
	/// </summary>
	public interface ILostData
	{
		void UpdateReset();

		bool LostUpdate();

		void Trash();
	}

	/// <summary>
	/// A coroutine that builds effects for a gimmick status and passes them to success.
	/// </summary>
	public delegate IEnumerator delegate_CreateMapGimmickEffect(Gimmick.Status status, Action<SpriteEffectController[]> success);

	#endregion
}
