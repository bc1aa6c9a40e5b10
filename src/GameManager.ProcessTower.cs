/*
 * Runs a tower battle for three decks of three buddies, where each deck has one shared life pool.
 * StartUp builds the flat _deck array, with buddy i belonging to deck i / 3, gives each front unit
 * its deck's life counters, picks the starting deck and then runs StartMap. FixedUpdate then moves
 * the phase machine on once per battle step. Deck choice goes through the tower manager's team
 * carousel, or in auto mode picks the first deck with life left. ReflectLife and ShowDeckFrames
 * keep the life counters and HUD gauges in step with that deck numbering.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	// The tower: three decks of three buddies, each with its own life; a beaten deck makes way
	// for the next until all three are down.
	private partial class BattleProcessTower
	{
		readonly DeployMarker[] deployMarkers = { new DeployMarker(), new DeployMarker(), new DeployMarker() };
		readonly BattleTowerManager btMng;
		/// <summary>
		/// One life counter and one max-life counter per deck; every front unit of deck d is set up
		/// with deckHP[d] and deckMaxHP[d], so the three units of a deck share them.
		/// </summary>
		readonly EntangledInt[] deckHP = { new EntangledInt(0), new EntangledInt(0), new EntangledInt(0) };
		readonly EntangledInt[] deckMaxHP = { new EntangledInt(0), new EntangledInt(0), new EntangledInt(0) };
		readonly BattleFailedManager defeatMng = new BattleFailedManager();
		Net.CharaData[] myDeck = new Net.CharaData[0];
		int deckIdx;
		int viewDeckIdx;
		int changeBit;
		bool isMapDefeat;

		public BattleProcessTower(GameManager gm) : base(gm)
		{
			btMng = FindObjectOfType<BattleTowerManager>();
			thinkTime = 0.5f;
		}

		public override int selectDeck { get { return deckIdx; } }
		public override IEnumerable<BuddyUnit> view { get { return GetIndexDeck(viewDeckIdx); } }
		public override bool isSelectedDeck { get { return phase != Phase.ChangeDeck && phase != Phase.ChangeWait; } }

		// Builds the three decks from the tower teams (six places each: fronts, then their back partners).
		public override IEnumerator StartUp()
		{
			myDeck = isInterruptedSetUp ? gm.interruptedData.startUnits : ed.GetTowerTeamAllCharaDatas().ToArray();
			var buddies = new List<BuddyUnit>();
			for (int d = 0; d < 3; ++d)
			{
				for (int i = 0; i < 3; ++i)
				{
					BuddyUnit b = new BuddyUnit();
					// Each deck takes six places of myDeck and only the first three are read here,
					// e.g. deck 1, place 2 reads myDeck[8].
					int f = d * 6 + i;
					Net.CharaData data = myDeck[f];
					if (data != null && data.chara_id != 0)
					{
						Unit info = ed.GetUnit(data.chara_id);
						if (info != null)
						{
							b.front = NewUnit(gm.container ? gm.container.mapInCharaRoot : gm.cachedGameObject.transform);
							b.front.SetupPlayer(data, info, deckHP[d], deckMaxHP[d], false);
							b.front.SetBossBoost(gm.friendBossBoost);
							b.front.currentBuddy = b;
							b.frame = UnitBattleGuageFrame.Create(b, gm.container ? gm.container.panelHudRoot : gm.cachedGameObject.transform);
						}
					}
					// Empty or unknown places still add a BuddyUnit without a front, so _deck
					// keeps nine entries and index / 3 stays the deck number.
					buddies.Add(b);
				}
				// The deck starts at full life once its three units are set up.
				deckHP[d].Value = deckMaxHP[d].Value;
			}
			_deck = buddies.ToArray();
			// On a fresh start the first deck with life goes first; Mathf.Max turns FindIndex's -1
			// into deck 0 when no deck has any.
			deckIdx = viewDeckIdx = isInterruptedSetUp ? gm.interruptedData.selectDeck : Mathf.Max(0, System.Array.FindIndex(deckHP, h => 0 < h.Value));
			gm.SetSelectHP(deckHP[deckIdx], deckMaxHP[deckIdx]);
			ShowDeckFrames();
			// A resumed battle marks the tower teams it had already used as used again.
			if (isInterruptedSetUp)
			{
				foreach (uint team in gm.interruptedData.towerUsedTeams)
				{
					ed.UpdateUsedTowerTeam(team);
				}
			}
			yield return gm.StartCoroutine(StartMap());
		}

		// The HUD shows the gauges of the deck that fights only.
		void ShowDeckFrames()
		{
			for (int i = 0; i < _deck.Length; ++i)
			{
				if (_deck[i].frame)
					_deck[i].frame.gameObject.SetActive(i / 3 == deckIdx);
			}
		}

		protected override void ReflectLife(int index, int life)
		{
			// Buddy index maps to its deck, e.g. index 5 writes deck 1's life.
			deckHP[index / 3].Value = life;
		}

		public override void FixedUpdate(bool battleUpdate)
		{
			// && binds tighter than ||, so the open boost window holds the step only while a
			// dialog wait is set.
			if (!battleUpdate || gm.unitAction.size != 0 || dialogWait && btMng && btMng.IsOpenBossBoostWindow())
				return;
			dialogWait = false;
			switch (phase)
			{
			case Phase.Start: StartDeck(deckIdx); NextPhase(); break;
			// The team that goes out is picked on the tower's carousel (its decide button selects it); in auto mode
			// the first team with life left goes out.
			case Phase.ChangeDeck:
				NextPhase();
				if (gm.updateAuto)
				{
					btMng.isAutoSelected = true;
					SelectDeck(System.Array.FindIndex(deckHP, h => 0 < h.Value));
				}
				else
				{
					// The carousel reports 1-based team numbers; both callbacks subtract one to
					// get the deck index.
					btMng.SelectTeam(deckHP.Select(h => h.Value).ToList(), n => ChangeDeck((int)n - 1), n => SelectDeck((int)n - 1));
				}
				break;
			case Phase.ChangeWait:
				if (gm.updateAuto)
				{
					// Auto mode presses the decide button itself with the first living deck, again
					// given as a 1-based team number.
					btMng.currentTeamNo = (uint)System.Array.FindIndex(deckHP, h => 0 < h.Value) + 1;
					btMng.OnClickBattleTower_DecideButton();
				}
				break;
			case Phase.ChangeStart: NextPhase(); break;
			case Phase.WaveSetup: case Phase.WaveAttack: case Phase.WaveAtkEnd: NextPhase(); break;
			case Phase.TurnChange: if (StepTurnChange()) NextPhase(); break;
			// With no buddy left to act, the player part is skipped and the enemy side comes next.
			case Phase.Prepared: StepPrepared(); if (currentBuddy == null) phase = Phase.EnemyPrepared; else NextPhase(); break;
			case Phase.Touch: if (StepTouch()) NextPhase(); break;
			case Phase.Action: if (StepAction()) NextPhase(); break;
			case Phase.Bind: NextPhase(); break;
			case Phase.TurnUpdate:
				StepTurnUpdate();
				// While buddies are still queued, play goes back to Prepared for the next one.
				if (playerOrder.Count != 0)
					CheckDestroyToNextPhase(Phase.Prepared);
				else
					NextPhase();
				break;
			case Phase.EnemyPrepared: if (StepEnemyPrepared()) NextPhase(); break;
			case Phase.EnemySetUp: NextPhase(); break;
			case Phase.EnemyAction: if (StepEnemyAction() && attack == null) NextPhase(); break;
			case Phase.EnemyEnd: NextPhase(); break;
			case Phase.RefreshWait: if (StepRefreshWait()) NextPhase(); break;
			case Phase.NextFloor: if (StepNextFloor() && BossBoostGet()) phase = Phase.TurnChange; break;
			case Phase.RefreshGameClear: NextPhase(); break;
			case Phase.GameClear: StepGameClear(); break;
			case Phase.RefreshGameOver: NextPhase(); break;
			case Phase.TeamDefeat:
				UpdateDefeat();
				// The defeat ends only after the defeat manager has stopped playing.
				if (!defeatMng.isPlaying)
					DefeatEnd();
				break;
			case Phase.GameOverTowerSetup: UpdateGameOverTowerSetup(); break;
			case Phase.GameOverTower: UpdateGameOverTower(); break;
			case Phase.GameOver: StepGameOver(); break;
			case Phase.GiveUp: StepGiveUp(); break;
			case Phase.Recovery: if (StepRecovery()) NextPhase(); break;
			}
		}
	}
}
