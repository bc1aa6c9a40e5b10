using System;
using System.Collections.Generic;
using UnityEngine;
using BattleCompute;
using BattleScript;

public partial class CharacterUnit
{
	bool deadReported;
	bool statusUpPlaying;
	bool statusDownPlaying;
	Action cutInCallback;
	Action blowCallback;
	List<AIPattern.AIReactiveType.Flag> reactives = new List<AIPattern.AIReactiveType.Flag>();

	#region positions (view space is the map flipped in y, mirrored in a mirrored world)
	public Vector2 viewPosition
	{
		get
		{
			Vector2 p = mapPosition.FlipY();
			if (GameBattle.GameUtility.mirrorWorld)
				p.x = -p.x;
			return p;
		}
	}
	public Vector2 viewCenterPosition { get { return viewPosition + new Vector2(0f, 40f); } }
	public Vector2 WaistPosition { get { return viewPosition + new Vector2(0f, 40f); } }
	public Vector2 WaistTopPosition { get { return viewPosition + new Vector2(0f, 80f); } }
	public Vector2 platePosition { get { return (Vector2)cacheTrans.position * (GameManager.instance ? GameManager.instance.ScreenHeight * 0.5f : 1f); } }
	#endregion

	#region life
	// Applies what the attacks of this action computed onto this unit.
	public bool ComputeCommit()
	{
		ComputeResult r = _computeResult;
		if (r.isEmpty)
		{
			_buff.CurrentReset();
			return false;
		}
		GameManager gm = GameManager.instance;
		if (0 < r.heal)
			Heal(r.heal, false);
		if (r.chakra != 0)
			AddChakra(r.chakra);
		r.damage = _buff.Absorb(r.damage);
		if (0 < r.damage)
		{
			Damage(r.damage);
			// Being hit builds chakra.
			AddChakra(1);
			AddReactiveType(AIPattern.AIReactiveType.Flag.Damaged);
		}
		_buff.CurrentCommit();
		if (gm)
			gm.ReportCompute(this, r);
		r.Reset();
		RefreshPassive();
		CheckAlive();
		return true;
	}

	public void Damage(int damage)
	{
		if (life == null)
			return;
		// An arena battle's result tells the damage each side dealt.
		GameManager gm = GameManager.instance;
		if (gm && gm.battleMode == GameConfig.BattleMode.PvP)
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			if (isPlayer)
				ed.damageFrom = Mathf.Min(damage, life.Value);
			else
				ed.damageTo = Mathf.Min(damage, life.Value);
		}
		life.Value = Mathf.Max(0, life.Value - damage);
		if (hpBar)
			hpBar.SetValue(life.Value, maxLife.Value);
	}

	// Returns the life actually healed (a heal may be inverted into damage).
	public int Heal(int heal, bool force)
	{
		if (life == null || !isAlive)
			return 0;
		int value = force ? heal : GetInvertHealDamage(heal);
		if (value < 0)
		{
			Damage(-value);
			return value;
		}
		int before = life.Value;
		life.Value = Mathf.Min(maxLife.Value, life.Value + value);
		if (hpBar)
			hpBar.SetValue(life.Value, maxLife.Value);
		if (GameManager.instance)
			GameManager.instance.EmitUnitHeal(value, force, this);
		return life.Value - before;
	}

	// A unit that has just died is reported once to the battle.
	public void CheckAlive()
	{
		if (isAlive)
		{
			deadReported = false;
			return;
		}
		if (deadReported)
			return;
		deadReported = true;
		if (GameManager.instance)
			GameManager.instance.UnitDead(this);
	}

	public void ContinueRefresh()
	{
		deadReported = false;
		_buff.ResetDebuff();
		_computeResult.Reset();
		RefreshPassive();
		if (hpBar && maxLife != null)
			hpBar.SetValue(life.Value, maxLife.Value);
	}

	// Effects that run when the team reaches a new map: heals, chakra and dispels of its ability.
	public void NextFloorAbility()
	{
		if (!isAlive)
			return;
		if (0 < _ability.nextMapHeal)
			Heal(_ability.nextMapHeal, false);
		if (0 < _ability.nextMapChakra)
			AddChakra(_ability.nextMapChakra);
		if (_ability.nextMapDispel)
			_buff.ResetDebuff();
	}

	public void TurnUpdate()
	{
		// Slip damage bites at the end of the unit's turn.
		IBuff slip = _buff.GetBuff(BuffType.Slip);
		if (slip.isActive && isAlive)
		{
			int damage = Mathf.Max(1, Mathf.RoundToInt(maxHp * Mathf.Min(slip.getFloat, 1f)));
			Damage(damage);
			if (GameManager.instance)
				GameManager.instance.EmitSlipLabel(damage, this);
		}
		_buff.TurnUpdate();
		if (0 < skillWait)
			skillWait--;
		if (0 < _ability.heal && isAlive)
			Heal(_ability.heal, false);
		foreach (ConnectBuff cb in _connectBuff)
		{
			cb.Update();
		}
		RefreshPassive();
		CheckAlive();
	}

	public void CalculateReport(ref uint id)
	{
		id = (uint)_uniqueId;
	}

	public bool IsExAtkUp()
	{
		return _buff.GetBuff(BuffType.AtkUp).isActive;
	}

	public float GetExAtkUp()
	{
		return _buff.GetBuff(BuffType.AtkUp).getFloat;
	}

	public void AddReactiveType(AIPattern.AIReactiveType.Flag flag)
	{
		if (!reactives.Contains(flag))
			reactives.Add(flag);
	}

	// The reactions collected since the last call (damage taken, ally down...), for the AI.
	public bool TakeReactive(AIPattern.AIReactiveType.Flag flag)
	{
		return reactives.Remove(flag);
	}
	#endregion

	#region presentation
	public void OpenDetail(BattlePageManager bpMng)
	{
		if (!bpMng)
			return;
		ExternalData ed = SingleObject<ExternalData>.instance;
		bpMng.OpenCharaDetail(charaData, this, attackParams[1].skill, attackParams[2].skill);
	}

	// Widens the circles of the unit's attacks (a range potion).
	public void SetRangeRate(float rate)
	{
		foreach (AttackParamInfo p in attackParams)
		{
			p.rangeRate = rate;
		}
	}

	public void AttachHealEffectFakeTrans(SpriteEffectController ef)
	{
		if (!ef)
			return;
		ef.cachedTransform.parent = cacheTrans;
		ef.cachedTransform.localPosition = Vector3.zero;
	}

	// Dragging an icon of the selected buddy pair towards its partner.
	public void DragBuddy(bool isFront, bool drag, Vector2 offset)
	{
		if (hpBar)
			hpBar.cachedTransform.localPosition = drag ? (Vector3)offset : Vector3.zero;
	}

	public void BattleUpdate()
	{
		if (hpBar)
			hpBar.BattleUpdate();
	}

	public void SetChainEffect(SpriteEffectController ef, int index)
	{
		if (!ef)
			return;
		Vector2 p = viewPosition;
		ef.cachedTransform.localPosition = new Vector3(p.x, p.y + index * 20f, 0f);
	}

	public void SetConnectLabel(BattleConnectManager.IConnectLabelAccessor label)
	{
		if (hpBar)
			hpBar.connectLabel = label.getLabel;
	}

	public void OpenConnectEffectPlate()
	{
		if (hpBar)
			hpBar.Flash();
	}

	public void SetCutInCallBack(Action callback)
	{
		cutInCallback = callback;
	}

	public void SetupBlowCallBack()
	{
		blowCallback = () => push = Vector2.zero;
	}

	// The attack motion of a skill or secret: it is prepared before the teleport and started on
	// arrival; the cut-in and blow callbacks fire with it.
	public void PresetAnimEx_Action(bool exCounter)
	{
		MountController();
	}

	public void AnimEx_Action(bool exCounter)
	{
		AnimAttack();
		if (cutInCallback != null)
		{
			Action call = cutInCallback;
			cutInCallback = null;
			call();
		}
		if (blowCallback != null)
		{
			blowCallback();
			blowCallback = null;
		}
	}

	// The animation name of the skill motion to load.
	public string GetExAnimation()
	{
		return unitInfo != null ? "ex_" + unitInfo.id + "_" + (int)_attackType : string.Empty;
	}

	public SpriteUserSettingManager.AnimDetail GetAnimDetail()
	{
		return SingleObject<SpriteUserSettingManager>.instance.GetDetail(GetExAnimation());
	}

	SpriteEffectController atkStandEffect;

	public void AtkStandEffect(SpriteEffectController ef)
	{
		AttachHealEffectFakeTrans(ef);
		ef.PlayEffect();
		atkStandEffect = ef;
	}

	public void AtkStandEffectDestroy()
	{
		if (atkStandEffect)
		{
			atkStandEffect.SetPlayEndDestroy(true);
			atkStandEffect = null;
		}
	}

	public bool IsAtkStandEffectWait()
	{
		return atkStandEffect;
	}

	// A chain partner has finished its own action.
	public bool isLastAction { get { return !isPlay(); } }

	public void CheckAll()
	{
		RefreshPassive();
	}

	// Status rise and fall marks shown after an action.
	public void CreateStatusUp()
	{
		statusUpPlaying = _buff.GetBuff(BuffType.AtkUp).isActive;
	}

	public bool IsFinishedStatusUp()
	{
		statusUpPlaying = false;
		return true;
	}

	public void CreateStatusDown()
	{
		statusDownPlaying = _buff.isDebuff();
	}

	public bool IsFinishedStatusDown()
	{
		statusDownPlaying = false;
		return true;
	}

	// A dead player unit leaves the line.
	public void LineBackTest()
	{
		if (!isAlive && isPlayer && isFieldMount)
			UnMountController();
	}
	#endregion
}
