/*
 * Runs the battle's touch handling, tutorial focus setup, continue and exit flow, party healing,
 * auto and speed toggles, floating combat labels and screen-follow wrappers for GameManager. On
 * Touch, the input methods find which buddy icon was hit and store it in touchBuddyUnit, recording
 * the start point in touchBuddyP and starting touchHoldTime. Hold or Move then either drags toward
 * a front/back swap or counts down to a long press that opens the detail view. End is resolved by
 * EndTouchAction. Hit, HP and label state (hitCount, currentHP, currentMaxHP, chainHitEf) is
 * shared across the label and heal helpers.
 */
using UnityEngine;
using System.Linq;

// バトルの進行や配置、1Mapクリアで次Mapに行くか、クエストを終了するかなど
public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// These handlers only raise flags; no continue or game-over work happens at the moment they
	/// are called.
	/// </summary>
	void ReceiveContinue() { call_continue = true; }
	void ReceiveGameOver() { call_gameover = true; }

	/// <summary>
	/// Buddy swapping needs a selected buddy and a tutorial mask that permits BuddyChange; outside
	/// a tutorial the mask result comes from isCtrlMask as well.
	/// </summary>
	bool IsUseBuddyCheck()
	{
		return process.selector &&
			   tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.BuddyChange);
	}

	void InputUpdate()
	{
		// While updatePause is set, no touch, icon or help-message processing runs at all.
		if (updatePause)
			return;
		bool detail = ed.isBattleCharaDetail;
		// With the character detail view open, the touch manager is not updated, but icon handling
		// in UnderInputUpdate still runs.
		if (!detail)
		{
			touchMng.TouchUpdate();
		}
		UnderInputUpdate();
		if (process.selector)
		{
			// SkillLack, SkillBind and ChangeBind stay on screen until closed. Every other message
			// type is recomputed from the front unit's state every frame.
			switch (helpMsg.messageType)
			{
				case BattleHelpMessage.MessageType.SkillLack:
				case BattleHelpMessage.MessageType.SkillBind:
				case BattleHelpMessage.MessageType.ChangeBind:
					if (!helpMsg.isClose)
						break;
					goto default;

				default:
					{
						CharacterUnit fUnit = process.selectBuddy.front;
						CharacterUnit.AttackParamInfo att = fUnit.paramInfo;
						// Each later check overwrites the earlier result, so the priority is Bind,
						// then RestrictAttack, then SkillBindPoint, then ExCounter, then
						// SingleTarget.
						BattleHelpMessage.MessageType msgType = att.isSingle ? BattleHelpMessage.MessageType.SingleTarget :
																				 BattleHelpMessage.MessageType.None;
						if (att.compute.isExCounter())
						{
							msgType = BattleHelpMessage.MessageType.ExCounter;
						}
						if (fUnit.buff.GetBuff(BattleCompute.BuffType.SkillBind).isActive || fUnit.gRes.skillBind)
						{
							msgType = BattleHelpMessage.MessageType.SkillBindPoint;
						}
						if (fUnit.buff.isRestrictAttack() && att.atkType == CharacterBase.UseAttackType.Attack)
						{
							msgType = BattleHelpMessage.MessageType.RestrictAttack;
						}
						if (fUnit.buff.isBind())
						{
							msgType = BattleHelpMessage.MessageType.BindOperator;
						}
						// Called every frame with the recomputed type, so the message clears to
						// None as soon as no condition applies.
						helpMsg.ViewMessage(msgType);
					}
					break;
			}
		}
	}

	void UnderInputUpdate()
	{
		if (updateUnderPause)
			return;

		// Refreshed every frame from the detail view state, and may also be set true below during
		// a long press in the same frame.
		isCharaDetail = ed.isBattleCharaDetail;
		var bUnit = process.selectBuddy;
		var iMng = InputManager.getInstance;

		switch (iMng.Action)
		{
			case InputManager.TouchAction.Touch:
				{
					if (!touchMng.isSelectUnit)
					{
						// Each icon rect is shifted by the unit's world position times half the
						// virtual screen height. For example, a unit at (0.5, -0.2) with height
						// 720 moves the rect by (180, -72).
						Vector2 touchP = iMng.TouchPos_Center.FlipY();
						float scrH = SystemConfig.virtualScreenHeight * 0.5f;
						isBuddyChange = false;
						touchBuddyP = touchP;
						touchBuddyUnit = null;
						// Back icons are tested before front icons, so where the areas overlap the
						// back unit wins; the first hit ends the search.
						foreach (CharacterUnit backUnit in GetBackUnits())
						{
							Rect posR = backIconArea;
							Vector2 pos = (Vector2)backUnit.cacheTrans.position;
							pos = pos * scrH;
							posR.x += pos.x;
							posR.y += pos.y;
							if (posR.Contains(touchP))
							{
								touchBuddyUnit = backUnit;
								// A swap drag starts only on the selected buddy's own icons, and
								// only when that buddy has a back member. The flag passed is false
								// for the back icon and true for the front icon.
								if (IsUseBuddyCheck() && bUnit.back == touchBuddyUnit && bUnit.isBack)
								{
									changeMng.SetDrag(touchBuddyUnit.currentBuddy, false);
								}
								break;
							}
						}
						if (!touchBuddyUnit)
						{
							foreach (CharacterUnit frontUnit in GetFrontUnits())
							{
								Rect posR = frontIconArea;
								Vector2 pos = (Vector2)frontUnit.cacheTrans.position;
								pos = pos * scrH;
								posR.x += pos.x;
								posR.y += pos.y;
								if (posR.Contains(touchP))
								{
									touchBuddyUnit = frontUnit;
									if (IsUseBuddyCheck() && bUnit.front == touchBuddyUnit && bUnit.isBack)
									{
										changeMng.SetDrag(touchBuddyUnit.currentBuddy, true);
									}
									break;
								}
							}
						}
						// Long-press countdown in seconds before the detail view opens.
						touchHoldTime = 0.3f;
					}
				}
				break;

			case InputManager.TouchAction.Hold:
			case InputManager.TouchAction.Move:
				{
					if (!touchBuddyUnit)
						break;
					if (IsUseBuddyCheck())
					{
						if (touchBuddyUnit == bUnit.front ||
							touchBuddyUnit == bUnit.back)
						{
							// The front icon measures drag along negative y and the back icon
							// along positive y, each clamped to 0..10. For example, a front drag
							// with vec.y = -12 clamps to 10, which triggers the swap.
							if (!isCharaDetail && bUnit.isBack)
							{
								Vector2 vec = iMng.TouchPos_Center.FlipY() - touchBuddyP;
								float dragDistance;
								bool isFront = (bUnit.front == touchBuddyUnit);
								if (isFront)
								{
									dragDistance = Mathf.Clamp(-vec.y, 0, 10);
								}
								else
								{
									dragDistance = Mathf.Clamp(vec.y, 0, 10);
								}
								if (10 <= dragDistance)
								{
									isBuddyChange = true;
									// Jumping to End resolves the touch immediately with
									// isBuddyChange set, so the swap happens without waiting for
									// release.
									goto case InputManager.TouchAction.End;
								}
								// The drag fraction is dragDistance / 50, so it ranges over 0..0.2. For
								// example, dragDistance 5 gives 0.1.
								changeMng.Drag(touchBuddyUnit.currentBuddy, isFront, dragDistance / 50);
							}
						}
					}
					// Tutorials never open details by long press. The countdown also runs on
					// frames where a drag below 10 was applied.
					if (!tutorialMng.isTutorial)
					{
						touchHoldTime -= Time.deltaTime;
						if (touchHoldTime < 0 || isCharaDetail)
						{
							touchBuddyUnit.OpenDetail(_bpMng);
							isCharaDetail = true;

							// isCharaDetail is true here, so EndTouchAction skips both the swap
							// and the skill toggle and only clears the drag and the touched unit.
							goto case InputManager.TouchAction.End;
						}
					}
				}
				break;

			case InputManager.TouchAction.End:
				{
					EndTouchAction();
				}
				break;
		}
	}
	void EndTouchAction()
	{
		// Nothing to resolve if the touch did not start on an icon.
		if (touchBuddyUnit == null)
		{
			return;
		}
		GameManager.BuddyUnit buddyUnit = process.selectBuddy;
		if (IsUseBuddyCheck())
		{
			// Any drag preview on the selected buddy's icons is reset first, whether or not the
			// swap or detail paths follow.
			if (buddyUnit.isBack)
			{
				if (buddyUnit.front == touchBuddyUnit)
				{
					changeMng.ResetDrag(touchBuddyUnit.currentBuddy, true);
				}
				else if (buddyUnit.back == touchBuddyUnit)
				{
					changeMng.ResetDrag(touchBuddyUnit.currentBuddy, false);
				}
			}
		}
		if (!isCharaDetail)
		{
			if (isBuddyChange)
			{
				// The ChangeBind help is shown, but SetChangeBuddy is still called. Its result
				// alone decides whether the swap sound plays.
				if (buddyUnit.isChangeBind)
				{
					helpMsg.ViewMessage(BattleHelpMessage.MessageType.ChangeBind);
				}
				if (changeMng.SetChangeBuddy(buddyUnit))
				{
					audioMng.SE_UI_play(AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO, ed.getSEVolume);
				}
			}
			else
			{
				// A plain tap on the selected front icon toggles the attack type. Bind and
				// SkillBind force normal Attack instead.
				if (buddyUnit.front == touchBuddyUnit && process.selector)
				{
					if (touchBuddyUnit.buff.GetBuff(BattleCompute.BuffType.Bind).isActive)
					{
						touchBuddyUnit.attackType = CharacterUnit.UseAttackType.Attack;
					}
					else if (touchBuddyUnit.buff.GetBuff(BattleCompute.BuffType.SkillBind).isActive)
					{
						touchBuddyUnit.attackType = CharacterUnit.UseAttackType.Attack;
						// If the SkillBindPoint hint is already showing, the SkillBind help is
						// suppressed so one hint does not replace the other.
						if (helpMsg.messageType == BattleHelpMessage.MessageType.SkillBindPoint)
						{
							//バインドのヘルプを出さない
						}
						else
						{
							helpMsg.ViewMessage(BattleHelpMessage.MessageType.SkillBind);
						}
					}
					else if (tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.SkillChange))
					{
						// SkillLack help appears only when the change failed and the unit is still
						// on normal Attack. The ChangeSkill checkpoint passes even when the change
						// failed.
						if (!touchBuddyUnit.UseAtkChange() &&
							touchBuddyUnit.attackType == CharacterUnit.UseAttackType.Attack)
						{
							helpMsg.ViewMessage(BattleHelpMessage.MessageType.SkillLack);
						}
						tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.ChangeSkill);
					}
					// Runs for every tap on the selected front icon, including the bound cases and
					// when the tutorial mask blocks SkillChange.
					SelectStandMotion(touchBuddyUnit);
				}
			}
		}
		// Cleared on every exit path except the early return, so the next Touch starts fresh.
		touchBuddyUnit = null;
	}
	/// <summary>
	/// Variant of the icon input that walks process.view and only opens character details, with no
	/// dragging, swapping or skill toggling. It is skipped if either pause flag is set.
	/// </summary>
	void OtherInputUpdate()
	{
		if (updatePause)
			return;
		if (updateUnderPause)
			return;

		var iMng = InputManager.getInstance;

		switch (iMng.Action)
		{
			case InputManager.TouchAction.Touch:
				{
					if (!touchMng.isSelectUnit)
					{
						Vector2 touchP = iMng.TouchPos_Center.FlipY();
						float scrH = SystemConfig.virtualScreenHeight * 0.5f;
						touchBuddyP = touchP;
						touchBuddyUnit = null;
						foreach (GameManager.BuddyUnit bUnit in process.view)
						{
							// Buddies without a back member have no back icon to hit, so they are
							// skipped; the front pass below does the same for isFront.
							if (!bUnit.isBack)
								continue;
							CharacterUnit backUnit = bUnit.back;
							Rect posR = backIconArea;
							Vector2 pos = (Vector2)backUnit.cacheTrans.position;
							pos = pos * scrH;
							posR.x += pos.x;
							posR.y += pos.y;
							if (posR.Contains(touchP))
							{
								touchBuddyUnit = backUnit;
								break;
							}
						}
						if (!touchBuddyUnit)
						{
							foreach (GameManager.BuddyUnit bUnit in process.view)
							{
								if (!bUnit.isFront)
									continue;
								CharacterUnit frontUnit = bUnit.front;
								Rect posR = frontIconArea;
								Vector2 pos = (Vector2)frontUnit.cacheTrans.position;
								pos = pos * scrH;
								posR.x += pos.x;
								posR.y += pos.y;
								if (posR.Contains(touchP))
								{
									touchBuddyUnit = frontUnit;
									break;
								}
							}
						}
						// With the detail view already open the countdown starts at 0, so the
						// first Hold or Move frame goes below zero and opens the new unit's detail
						// at once.
						touchHoldTime = ed.isBattleCharaDetail ? 0 : 0.3f;
					}
				}
				break;

			case InputManager.TouchAction.Hold:
			case InputManager.TouchAction.Move:
				{
					if (!touchBuddyUnit)
						break;
					// A squared move above 25, that is a length over 5, cancels the long press.
					// For example, a move of (4, 4) has squared length 32 and cancels.
					if (25 < iMng.Move.sqrMagnitude)
					{
						touchBuddyUnit = null;
						break;
					}
					// The long press is also suppressed while blind is set.
					if (!tutorialMng.isTutorial && !blind)
					{
						touchHoldTime -= Time.deltaTime;
						if (touchHoldTime < 0)
						{
							touchBuddyUnit.OpenDetail(_bpMng);
							touchBuddyUnit = null;
							break;
						}
					}
				}
				break;

			case InputManager.TouchAction.End:
				{
				}
				break;
		}
	}
	void TouchClearConnect()
	{
		// The next-tap message is hidden before the clear manager exits the game.
		nextTap.ViewMessage(BattleHelpMessage.MessageType.None);
		clearMng.GameExit();
	}
	public void GameGiveUpExit()
	{
		// Once the phase is GameClear, give-up and game-over reports are not sent.
		if (process.phase == Phase.GameClear)
		{
			return;
		}
		connecter.SendGiveUp();
	}
	public void GameOverExit()
	{
		if (process.phase == Phase.GameClear)
		{
			return;
		}
		connecter.SendGameOver();
	}
	public bool IsGameOver()
	{
		return process.phase == Phase.GameOver;
	}
	void GameContinue()
	{
		// Only GiveUp and GameOver phases can continue; any other phase returns without changes.
		switch (process.phase)
		{
			case Phase.GiveUp:
			case Phase.GameOver:
				break;
			default:
				return;
		}
		
		timeMng.SetTime_Failed(false);
		audioMng.SEPlay("SE_94_continue", ed.getSEVolume);
		AddSubAchivement(GameConfig.SubMissionConditionType.Continue, 1);

		// HP is restored to max before units are refreshed and remounted.
		currentHP.Value = currentMaxHP.Value;

		foreach (CharacterUnit unit in GetAllMyUnitPlate())
		{
			unit.ContinueRefresh();
		}
		actionMng.Reset();
		touchMng.Reset();
		foreach (CharacterUnit unit in GetMyUnits())
		{
			unit.MountController();
		}
		// The phase is set to Recovery before failedMng.Continue is told to proceed.
		process.phase = Phase.Recovery;
		failedMng.Continue();
	}
	/// <summary>
	/// These exit and continue routines only forward to bpMng.
	/// </summary>
	void ClearBattleExit()
	{
		bpMng.ClearBattleExit();
	}
	void GiveUpBattleExit()
	{
		bpMng.GiveUpBattleExit();
	}
	void ContinueBattle()
	{
		bpMng.ContinueBattle();
	}
	void FailedBattleExit()
	{
		bpMng.FailedBattleExit();
	}
	void DrawBattleExit()
	{
		bpMng.DrawBattleExit();
	}
	void DamageHeal_Full()
	{
		// Heals exactly the missing HP, so HP ends at max.
		DamageHeal(currentMaxHP.Value - currentHP.Value);
	}
	void DamageHeal_Map()
	{
		int damage = currentMaxHP.Value - currentHP.Value;
		// Missing HP is clamped to 0..max, scaled by the map's heal rate and rounded up. For
		// example, max 1000, current 400 and rate 0.25 give 600 * 0.25 = 150; missing 5 at rate
		// 0.3 gives 1.5, which becomes 2.
		DamageHeal(Mathf.CeilToInt(Mathf.Clamp(damage, 0, currentMaxHP.Value) * container.map.GetDamageHealRate()));
	}
	void DamageHeal(int healValue)
	{
		// The label uses uniqueId -1 and sits at the life gauge centre in HUD coordinates. It
		// shows the full healValue even when the cap below lowers the real gain.
		CreateHealLabel(-1, healValue, 0, _container.lifeGauge.GetGlobalBarCenterPoint() * (ScreenHeight * 0.5f),
						true, renderQueue_unitPanel);
		process.HealHPBarEffect();
		currentHP.Value = Mathf.Min(currentMaxHP.Value, currentHP.Value + healValue);
		// Each unit on the field gets its own heal effect, set to destroy itself when it finishes
		// playing.
		foreach (CharacterUnit cUnit in GetMyUnits())
		{
			SpriteEffectController ef = CreateHealCharaEffect();
			cUnit.AttachHealEffectFakeTrans(ef);
			ef.SetPlayEndDestroy(true);
			ef.PlayEffect();
		}
	}
	void NextFloorAbilityUnit()
	{
		// Every field and back unit applies its floor ability before any alive check runs, so the
		// checks see the results of all abilities.
		foreach (CharacterUnit mUnit in GetMyUnits())
		{
			mUnit.NextFloorAbility();
		}
		foreach (CharacterUnit bUnit in GetBackUnits())
		{
			bUnit.NextFloorAbility();
		}
		foreach (CharacterUnit mUnit in GetMyUnits())
		{
			mUnit.CheckAlive();
		}
		foreach (CharacterUnit bUnit in GetBackUnits())
		{
			bUnit.CheckAlive();
		}
	}
	void UpdateMapFloorLabel()
	{
		// The map index is shown 1-based, for example mapIndex 0 of 3 maps reads "1/3".
		container.mapFloorLabel.text = (mapManager.mapIndex + 1) + "/" + mapManager.missionInfo.mapCount;
	}

	public void OnClickExitBattle()
	{
		ClearBattleExit();
	}
	public void GameStop(float time)
	{
		// Keeps the longer of the pending and requested stop, so a shorter request never cuts an
		// existing stop short.
		timeStop = Mathf.Max(timeStop, time);
	}
	void SetPvPParamLife(EntangledInt life, EntangledInt maxLife)
	{
		// arenaHp is a percentage. Max life 5000 at arenaHp 80 becomes 4000, and current life is
		// overwritten with that same value.
		float per = ed.PvPParamData.arenaHp * 0.01f;
		maxLife.Value = life.Value = (int)(maxLife.Value * per);
	}
	EntangledInt GetMaxHP(int hp)
	{
		// Adds hp to the running max before returning the field, so each call grows the total;
		// GetHP does the same for current HP.
		currentMaxHP.Value += hp;
		return currentMaxHP;
	}
	EntangledInt GetHP(int hp)
	{
		currentHP.Value += hp;
		return currentHP;
	}
	void SimulateHp(CharacterUnit unit, int value)
	{
		// Only positive values pass through GetInvertHealDamage before the gauge preview; zero and
		// negative values are previewed unchanged. EmSimulateHp does the same on the opponent
		// gauge.
		if (0 < value)
		{
			value = unit.GetInvertHealDamage(value);
		}
		container.lifeGauge.Simulate(value);
	}
	void EmSimulateHp(CharacterUnit unit, int value)
	{
		if (0 < value)
		{
			value = unit.GetInvertHealDamage(value);
		}
		container.vsLifeGauge.Simulate(value);
	}
	void SetSelectHP(EntangledInt newHP, EntangledInt newMaxHP)
	{
		// Replaces the HP fields with the given objects and resets the gauge to them.
		currentHP = newHP;
		currentMaxHP = newMaxHP;
		container.lifeGauge.SetLife(newHP, newMaxHP, 0, 0);
	}
	
	public bool SetGamePause(bool pause)
	{
		// Pausing is refused, and false returned, when IsSetGamePause says no. Unpausing always
		// goes through.
		if (pause)
		{
			if (!IsSetGamePause())
			{
				return false;
			}
		}
		SetUpdatePause(pause);
		return true;
	}
	/// <summary>
	/// Any tutorial, pending load, unfinished wipe, floor or finish effect, wave, clear, failure,
	/// buddy change, event pause or heal effect blocks pausing, as does a battle state that cannot
	/// change.
	/// </summary>
	public bool IsSetGamePause()
	{
		if (tutorialMng.isTutorial)
			return false;
		if (loadQueue.Any())
			return false;
		if (!wipe.isWipeOutEnd)
			return false;
		if (floorEffect)
			return false;
		if (finishEffect)
			return false;
		if (waveMng.IsWave())
			return false;
		if (clearMng.IsClear())
			return false;
		if (failedMng.IsFailed())
			return false;
		if (changeMng.isChange())
			return false;
		if (eventPause)
			return false;
		if (healEffect)
			return false;
		if (!process.isBattleStateChange)
			return false;
		return true;
	}
	public void TutorialOpen(BattleTutorialManager.BattleTutorialEvent tutorialEvent)
	{
		var bUnit = process.selectBuddy;
		helpMsg.ViewMessage(tutorialEvent.help);
		switch (tutorialEvent.focus)
		{
			case BattleTutorialManager.FocusType.Target:
				{
					// The foreach breaks after one pass, so only the first enemy gets the focus.
					foreach (CharacterUnit eUnit in GetEmUnits())
					{
						tutorialMng.AddCharaFocus(eUnit);
						break;
					}
				}
				break;

			case BattleTutorialManager.FocusType.HpBar:
				{
					// Bosses are excluded from HP bar focus here and in the IconAttribute case.
					foreach (CharacterUnit eUnit in GetEmUnits())
					{
						if (!eUnit.isBoss)
						{
							tutorialMng.AddHPBarFocus(eUnit);
						}
					}
				}
				break;

			case BattleTutorialManager.FocusType.CurrentIcon:
				{
					if (bUnit != null)
					{
						tutorialMng.AddIconFocus(bUnit);
					}
				}
				break;

			case BattleTutorialManager.FocusType.IconAttribute:
				{
					foreach (GameManager.BuddyUnit buddy in process.deck)
					{
						if (!buddy.isFront)
							continue;
						tutorialMng.AddIconAttributeFocus(buddy);
					}
					foreach (CharacterUnit eUnit in GetEmUnits())
					{
						if (!eUnit.isBoss)
						{
							tutorialMng.AddHPBarFocus(eUnit);
						}
					}
				}
				break;

			case BattleTutorialManager.FocusType.Attribute:
				{
					tutorialMng.AddAttributeFocus(container.attributeIcon);
				}
				break;
		}
		switch (tutorialEvent.cursor)
		{
			case BattleTutorialManager.CursorType.ToTarget:
				{
					if (bUnit != null && bUnit.isFront)
					{
						foreach (CharacterUnit eUnit in GetEmUnits())
						{
							tutorialMng.SetCursorTarget(bUnit.front, eUnit);
							break;
						}
					}
				}
				break;

			case BattleTutorialManager.CursorType.ToFriend:
				{
					if (bUnit != null && bUnit.isFront)
					{
						foreach (CharacterUnit mUnit in GetMyUnits())
						{
							if (mUnit == bUnit.front)
								continue;
							tutorialMng.SetCursorTarget(bUnit.front, mUnit);
							break;
						}
					}
				}
				break;

			case BattleTutorialManager.CursorType.ToSkill:
				{
					if (bUnit != null && bUnit.isFront)
					{
						Vector2 vec = Vector2.zero;
						int count = 0;
						// count increments before the comparison, so at least the first enemy is
						// used even when target is 0 or below. Target 3 with five enemies averages
						// the first three; with no enemies, vec stays zero.
						foreach (CharacterUnit eUnit in GetEmUnits())
						{
							vec += eUnit.mapPosition;
							if (tutorialEvent.target <= ++count)
							{
								break;
							}
						}
						if (count != 0)
						{
							vec /= count;
						}
						// The front unit's circle offset is subtracted from the averaged point,
						// and the result is flipped on y for the cursor.
						vec = vec - bUnit.front.paramInfo.circle.OffsetToVector2();
						tutorialMng.SetCursorTarget(bUnit.front, vec.FlipY());
					}
				}
				break;

			case BattleTutorialManager.CursorType.IconSlide:
				{
					if (bUnit != null)
					{
						tutorialMng.SetCursorIconSlide(bUnit);
					}
				}
				break;

			case BattleTutorialManager.CursorType.IconTouch:
				{
					if (bUnit != null)
					{
						tutorialMng.SetCursorIconTouch(bUnit);
					}
				}
				break;
		}
		// Under the ChakraMax mask, every field unit gets a heal effect and has its chakra filled.
		if (tutorialMng.isCtrlMask(BattleTutorialManager.ControlMask.ChakraMax))
		{
			foreach (CharacterUnit mUnit in GetMyUnits())
			{
				SpriteEffectController ef = CreateHealCharaEffect();
				mUnit.AttachHealEffectFakeTrans(ef);
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
				mUnit.TutorialChakraMax();
			}
		}
	}
	public void TutorialViewClose()
	{
		tutorialMng.ViewClose();
	}
	public bool IsAuto { get { return updateAuto; } }
	public bool IsTimeSpeed { get { return timeMng.IsTime_Double() || timeMng.IsTime_Triple(); } }
	public void ChangeAuto()
	{
		if (eventPause || process == null)
			return;
		// XOR with isAutoMode: when auto mode is unavailable, updateAuto stays unchanged; when it
		// is available, updateAuto toggles.
		updateAuto ^= process.isAutoMode;
		UpdateAutoIcon();
	}
	public bool IsTimeDouble { get { return timeMng.IsTime_Double(); } }
	public bool IsTimeTriple { get { return timeMng.IsTime_Triple(); } }
	public void ChangeSpeed()
	{
		// Double and triple speed are toggled independently. The icon shows as on while either is
		// active.
		timeMng.SetTime_Double(!timeMng.IsTime_Double());
		UpdateSpeedIcon();
	}
	public void ChangeSpeed3()
	{
		timeMng.SetTime_Triple(!timeMng.IsTime_Triple());
		UpdateSpeedIcon();
	}
	void UpdateAutoIcon()
	{
		UpdateAutoIcon(false);
	}
	void UpdateAutoIcon(bool fixedOnPlate)
	{
		container.autoIcon.fileName = updateAuto ? "06_Auto_on" : "06_Auto_off";
		container.autoIcon.SetTexture(ResourceManager.ShaderFormat.RGBA);

		// The auto plate appears only in auto mode, and only while the battle state can change or
		// fixedOnPlate is passed.
		container.AutoPlayPlateObject.SetActive( updateAuto && (process.isBattleStateChange || fixedOnPlate) );

		// Auto mode keeps the device screen awake; leaving it restores the system sleep setting.
		Screen.sleepTimeout = updateAuto ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
	}
	void UpdateSpeedIcon()
	{
		var timeSpeed = (timeMng.IsTime_Double() || timeMng.IsTime_Triple());
		container.SpeedBlender.blend = timeSpeed;
		container.speedIcon.spriteName = !timeSpeed ? "double_speed_btn_off" : "double_speed_btn_on";
		container.speedIcon.MakePixelPerfect();
	}
	public void StartDamageLabel()
	{
		// Resets the hit counter so the next sequence starts its combo count from zero.
		ClearHits();
	}
	public void EndDamageLabel()
	{
		DisablePauseAllLabels();
		SkipPhaseAllLabels();
		// Any chain effect plays its "out" animation, is set to destroy itself when done, and the
		// reference is dropped.
		if (chainHitEf)
		{
			chainHitEf.PlayEffect("out");
			chainHitEf.SetPlayEndDestroy(true);
			chainHitEf = null;
		}
	}
	void EmitHitLabel(GameBattle.GameUtility.IModuleAccessor attacker, GameBattle.GameUtility.IModuleAccessor defender)
	{
		// The first hit only counts, with no label. The second hit shows a "2" label, and each
		// later hit shows its running count.
		if (++hitCount < 2)
			return;
		CreateHitsLabel(hitCount, new Vector2(254, 445), new Vector2(250, 470));
		// The chain effect fires only when a player's hit count equals SpecialChainHit exactly, so
		// at most once per sequence until ClearHits. Any older chain effect is destroyed first.
		if (attacker.isPlayer && hitCount == GameBattle.GameUtility.SpecialChainHit)
		{
			if (chainHitEf)
			{
				Destroy(chainHitEf.cachedGameObject);
			}
			chainHitEf = CreateChainHitEffect();
			chainHitEf.PlayEffect("", "out");
			Vector2 targetPos = defender.viewPosition;
			// In a mirrored world the target x is negated before combo chakra is emitted, matching
			// SafeFollowTo.
			if (GameBattle.GameUtility.mirrorWorld)
			{
				targetPos.x = -targetPos.x;
			}
			process.EmitComboChakra(attacker, targetPos);
		}
	}
	void EmitDamageLabel(BattleLabelManager.DamageParams damageParams, GameBattle.GameUtility.IModuleAccessor defender)
	{
		int uniqueId = defender.uniqueId;
		Vector2 pos = defender.WaistTopPosition;
		screenMng.FollowConvertToPoint(ref pos);
		if (damageParams.isCritical)
		{
			CreateUniqueCriticalDamageLabel(uniqueId, damageParams.fromMainDamage, damageParams.toMainDamage, pos);
			if (damageParams.fromSubDamage.HasValue || damageParams.toSubDamage.HasValue)
			{
				// If only one sub damage value exists, it is used for both ends. For example, from
				// null and to 30 give a 30-to-30 label.
				int fromSubDamage = damageParams.fromSubDamage.HasValue ? damageParams.fromSubDamage.Value : damageParams.toSubDamage.Value;
				int toSubDamage = damageParams.toSubDamage.HasValue ? damageParams.toSubDamage.Value : damageParams.fromSubDamage.Value;
				CreateSubUniqueCriticalDamageLabel(uniqueId, fromSubDamage, toSubDamage, pos);
			}
		}
		else
		{
			CreateUniqueDamageLabel(uniqueId, damageParams.fromMainDamage, damageParams.toMainDamage, pos);
			if (damageParams.fromSubDamage.HasValue || damageParams.toSubDamage.HasValue)
			{
				int fromSubDamage = damageParams.fromSubDamage.HasValue ? damageParams.fromSubDamage.Value : damageParams.toSubDamage.Value;
				int toSubDamage = damageParams.toSubDamage.HasValue ? damageParams.toSubDamage.Value : damageParams.fromSubDamage.Value;
				CreateSubUniqueDamageLabel(uniqueId, fromSubDamage, toSubDamage, pos);
			}
		}
	}
	void EmitHealLabel(int healValue, bool forceHeal, CharacterUnit unit)
	{
		if (healValue < 0)
			return;

		// Unless forceHeal is set, a negative GetInvertHealDamage result is shown as positive
		// damage and a positive result shows no damage. For example, -200 gives 200 and 150 gives
		// 0.
		int damageValue = forceHeal ? 0 : -Mathf.Min(0, unit.GetInvertHealDamage(healValue));
		// Units on the field get a label at their followed waist position; others get a HUD label
		// at their scaled plate position.
		if (unit.isFieldMount)
		{
			Vector2 pos = unit.WaistTopPosition;
			screenMng.FollowConvertToPoint(ref pos);
			CreateHealLabel(unit.uniqueId + 1, healValue, damageValue, pos, false, container.panel.startingRenderQueue + 10);
		}
		else
		{
			CreateHealLabel(unit.uniqueId + 1, healValue, damageValue, unit.cacheTrans.position * (ScreenHeight * 0.5f),
							true, renderQueue_unitPanel + 350);
		}
		// The HP bar heal effect plays only for player units whose heal was not turned into
		// damage.
		if (unit.isPlayer && damageValue <= 0)
		{
			process.HealHPBarEffect();
		}
	}
	void EmitHealLabel(int healValue, Vector2 position)
	{
		screenMng.FollowConvertToPoint(ref position);
		CreateHealLabel(0, healValue, 0, position, false, container.panel.startingRenderQueue + 10);
	}
	void EmitMissLabel(Vector2 position)
	{
		screenMng.FollowConvertToPoint(ref position);
		CreateMissLabel(position);
	}
	void CreateDamageLabel(int fromDamage, int toDamage, GameBattle.GameUtility.IModuleAccessor module)
	{
		bool followUnit = module.isFieldMount;
		BattleLabelManager.DamageLabel label = new BattleLabelManager.DamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 1;
		label.toUp = 50;
		// Units on the field use their converted waist point. Others use the plate position with a
		// raised render queue and the last AddLabel flag set.
		if (followUnit)
		{
			Vector2 pos = module.WaistTopPosition;
			screenMng.FollowConvertToPoint(ref pos);
			label.labelP = pos;
		}
		else
		{
			label.labelP = module.platePosition;
			label.renderQueue = renderQueue_unitPanel + 350;
		}
		labelMng.AddLabel(label, 60, true, false, !followUnit);
	}
	void CreateUniqueDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueDamageLabel label = new BattleLabelManager.UniqueDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 1;
		label.toUp = 50;
		label.labelP = position;
		label.uniqueId = uniqueId;
		labelMng.AddLabel(label, 90, true, false);
	}
	void CreateUniqueCriticalDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueCriticalDamageLabel label = new BattleLabelManager.UniqueCriticalDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.toUp = 50;
		label.labelP = position;
		label.uniqueId = uniqueId;
		labelMng.AddLabel(label, 60, true, false, true, false);
	}
	void CreateSubUniqueDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueSubDamageLabel label = new BattleLabelManager.UniqueSubDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 0.75f;
		label.toUp = 50;
		// Sub labels are drawn at 0.75 scale and offset by (+50, -50) from the main label's
		// position.
		label.labelP = new Vector2(position.x + 50, position.y - 50);
		label.uniqueId = uniqueId;
		labelMng.AddLabel(label, 90, true, false);
	}
	void CreateSubUniqueCriticalDamageLabel(int uniqueId, int fromDamage, int toDamage, Vector2 position)
	{
		BattleLabelManager.UniqueSubCriticalDamageLabel label = new BattleLabelManager.UniqueSubCriticalDamageLabel();
		label.fromDamage = fromDamage;
		label.toDamage = toDamage;
		label.rootScale = 0.75f;
		label.toUp = 50;
		label.labelP = new Vector2(position.x + 50, position.y - 50);
		label.uniqueId = uniqueId;
		labelMng.AddLabel(label, 60, true, false);
	}
	void CreateHealLabel(int uniqueId, int healValue, int damageValue, Vector2 position, bool labelHud, int queue)
	{
		BattleLabelManager.HealLabel label = new BattleLabelManager.HealLabel();
		label.heal = healValue;
		label.damage = damageValue;
		label.toUp = 50;
		label.labelP = position;
		label.renderQueue = queue;
		label.uniqueId = uniqueId;
		labelMng.AddLabel(label, 60, true, false, labelHud);
	}
	void CreateMissLabel(Vector2 position)
	{
		BattleLabelManager.MissLabel label = new BattleLabelManager.MissLabel();
		label.toUp = 100;
		label.labelP = position;
		labelMng.AddLabel(label, 60, true, false);
	}
	void CreateHitsLabel(int hitsValue, Vector2 position, Vector2 labelPos)
	{
		BattleLabelManager.HitsLabel label = new BattleLabelManager.HitsLabel();
		label.hits = hitsValue;
		label.labelP = labelPos;
		label.spriteP = position;
		labelMng.AddLabel(label, 60, true, false, true, true);
	}
	void ClearHits()
	{
		hitCount = 0;
	}
	void DisablePauseAllLabels()
	{
		labelMng.DisablePause();
	}
	void SkipPhaseAllLabels()
	{
		labelMng.SkipPhase();
	}
	void CreateStatusLabel(string text, Vector2 position)
	{
		BattleLabelManager.StatusLabel label = new BattleLabelManager.StatusLabel();
		label.toUp = 100;
		label.labelP = position;
		label.text = text;
		labelMng.AddLabel(label, 60, true, false);
	}
	void CreateBuddyLabel(string text, Vector2 position)
	{
		BattleLabelManager.StatusLabel label = new BattleLabelManager.StatusLabel();
		label.toUp = 100;
		label.labelP = position;
		label.text = text;
		// Same status label as CreateStatusLabel, but placed on the BehindGrayOut layer.
		labelMng.AddLabel(label, 60, BattleLabelManager.LayerType.BehindGrayOut);
	}
	public void SafeZoomReset()
	{
		screenMng.ZoomReset();
	}
	public void SafeTargetFollowRoot(Transform followRoot, Transform zoomRoot)
	{
		screenMng.SetTargetFollowRoot(followRoot, zoomRoot);
	}
	public void SafeFollowTo(Vector2 followTo)
	{
		// In a mirrored world the follow target's x is negated before being passed on.
		if (GameBattle.GameUtility.mirrorWorld)
		{
			followTo.x = -followTo.x;
		}
		screenMng.SetFollowTo(followTo);
	}
	public void SafeZoom(float zoomScale)
	{
		screenMng.SetZoom(zoomScale);
	}
	public void SafeFollowConvertToPoint(ref Vector2 point, bool flipY)
	{
		// With flipY, y is negated before and after the conversion, so the caller keeps its own y
		// direction. For example, (10, 20) is converted as (10, -20) and the result's y is negated
		// back.
		if (flipY)
		{
			point.y = -point.y;
		}
		screenMng.FollowConvertToPoint(ref point);
		if (flipY)
		{
			point.y = -point.y;
		}
	}
	public void SafeFollowConvertToPoint(ref Vector3 point, bool flipY)
	{
		// Vector3 version of the same flip-convert-flip sequence.
		if (flipY)
		{
			point.y = -point.y;
		}
		screenMng.FollowConvertToPoint(ref point);
		if (flipY)
		{
			point.y = -point.y;
		}
	}
	public void SafePointConvertToFollow(ref Vector2 point, bool flipY)
	{
		// Reverse conversion, from screen point to follow space, using the same y flip on both
		// sides.
		if (flipY)
		{
			point.y = -point.y;
		}
		screenMng.PointConvertToFollow(ref point);
		if (flipY)
		{
			point.y = -point.y;
		}
	}
}
