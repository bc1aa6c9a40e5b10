namespace GameBattle
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	// One unit's attack as a phase machine: it picks its targets around a point, moves there,
	// hits, lets the results take effect and then ends. SkillInfo and SecretInfo add the skill
	// motion; this base runs the normal attack.
	public class AttackInfo
	{
		public enum AttackPhase
		{
			Start,
			Teleport,
			MoveEnd,
			Attack,
			AttackEnd,
			ChainWait,
			Compute,
			FollowStart,
			FollowWait,
			Result,
			End,
			Finished,
		}

		protected CharacterUnit unit;
		protected CharacterUnit.AttackParamInfo paramInfo;
		protected AttackPhase phase = AttackPhase.Start;
		protected List<CharacterUnit> targets = new List<CharacterUnit>();
		protected List<CharacterUnit> _noBlindTargets = new List<CharacterUnit>();
		protected List<CharacterUnit> chainUnits = new List<CharacterUnit>();
		protected List<CharacterUnit> eBlowUnits = new List<CharacterUnit>();
		protected IEnumerable<CharacterUnit> targetDeck;
		protected Vector2 point;
		protected Vector2 avgPoint;
		protected bool isMoveOnly;
		protected bool isExCounter;
		protected CharacterUnit.TeleportUnitData move;

		ResultUpdate result;
		bool blind;

		protected virtual CharacterBase.UseAttackType atkType
		{
			get { return CharacterBase.UseAttackType.Attack; }
		}

		protected virtual bool IsExCounterMode
		{
			get { return false; }
		}

		protected GameManager gm { get { return GameManager.instance; } }

		public CharacterUnit attacker { get { return unit; } }

		public bool isEnd { get { return phase == AttackPhase.Finished; } }

		public IEnumerable<CharacterUnit> targetList { get { return targets; } }

		// The kind of attack a unit's selected attack type runs.
		public static AttackInfo Create(CharacterUnit unit)
		{
			switch (unit.attackType)
			{
			case CharacterBase.UseAttackType.Skill: return unit.paramInfo.compute.isExCounter() ? new ExCounterInfo_Skill() : new SkillInfo();
			case CharacterBase.UseAttackType.Secret: return unit.paramInfo.compute.isExCounter() ? new ExCounterInfo_Secret() : new SecretInfo();
			}
			return new AttackInfo();
		}

		// friends / foes are the two sides as seen from the attacker; point is where it aims.
		public void Setup(CharacterUnit unit, Vector2 point, IEnumerable<CharacterUnit> friends, IEnumerable<CharacterUnit> foes)
		{
			this.unit = unit;
			unit.attackType = atkType;
			paramInfo = unit.GetParamInfo(atkType);
			this.point = point;
			isExCounter = IsExCounterMode;
			targetDeck = (paramInfo.targetType == BaseParamInfo.Target.Enemy ? foes : friends).Where(u => u && u.isFieldMount).ToList();
			SearchCheck();
			isMoveOnly = targets.Count == 0;
			unit.ConsumeChakra();
			// A skill's stance shows until its move begins: SkillInfo's teleport takes it away.
			if (atkType != CharacterBase.UseAttackType.Attack && !unit.isBossParts)
				unit.AtkStandEffect(gm.CreateAtkStandEffect());
		}

		// Picks the living targets in range of the point: the nearest one for a single attack.
		protected virtual void SearchCheck()
		{
			if (paramInfo.targetType == BaseParamInfo.Target.Self)
			{
				targets = new List<CharacterUnit> { unit };
				_noBlindTargets = targets;
				return;
			}
			float range = paramInfo.range;
			var alive = targetDeck.Where(u => u.isAlive).OrderBy(u => (u.mapPosition - point).sqrMagnitude).ToList();
			if (paramInfo.isSingle)
			{
				targets = alive.Take(1).ToList();
			}
			else
			{
				targets = alive.Where(u => (u.mapPosition - point).magnitude <= range).ToList();
				if (targets.Count == 0)
					targets = alive.Take(1).ToList();
			}
			_noBlindTargets = targets;
		}

		protected void UpdateAveragePoint()
		{
			if (targets.Count == 0)
			{
				avgPoint = point;
				return;
			}
			Vector2 sum = Vector2.zero;
			foreach (CharacterUnit t in targets)
			{
				sum += t.mapPosition;
			}
			avgPoint = sum / targets.Count;
		}

		// Runs one frame; returns true when the attack is over.
		public bool Update()
		{
			if (move != null)
			{
				if (!move.Update())
					return false;
				move = null;
			}
			MainUpdate();
			return isEnd;
		}

		protected virtual void MainUpdate()
		{
			switch (phase)
			{
			case AttackPhase.Start:
				UpdateAveragePoint();
				phase = AttackPhase.Teleport;
				break;
			case AttackPhase.Teleport:
				if (isMoveOnly)
				{
					phase = AttackPhase.End;
					break;
				}
				// Stand in front of the target, on the attacker's side.
				Vector2 stand = avgPoint + new Vector2(unit.isPlayer ? -60f : 60f, 0f);
				move = new CharacterUnit.TeleportUnitData(unit, (Vector3)stand, () => { unit.dir = avgPoint - unit.mapPosition; return true; }, null);
				phase = AttackPhase.MoveEnd;
				break;
			case AttackPhase.MoveEnd:
				unit.AnimAttack();
				MountAction();
				phase = AttackPhase.Attack;
				break;
			case AttackPhase.Attack:
				if (unit.isPlay())
					break;
				phase = AttackPhase.AttackEnd;
				break;
			case AttackPhase.AttackEnd:
				AttackEnd();
				break;
			case AttackPhase.ChainWait:
				ChainWait();
				break;
			case AttackPhase.Compute:
				ComputeCommit();
				break;
			case AttackPhase.FollowStart:
				FollowStart();
				break;
			case AttackPhase.FollowWait:
				FollowWait();
				break;
			case AttackPhase.Result:
				ResultUpdate();
				break;
			case AttackPhase.End:
				EndPhase();
				break;
			}
		}

		// The hits: every target takes the attack's computation and shows its numbers.
		protected void MountAction()
		{
			if (gm)
				gm.StartDamageLabel();
			foreach (CharacterUnit target in targets)
			{
				target.computeResult.Reset();
				paramInfo.compute.Compute(unit, target);
				if (gm)
					gm.EmitAttackResult(unit, target);
			}
		}

		protected void AttackEnd()
		{
			if (gm)
				gm.EndDamageLabel();
			phase = AttackPhase.ChainWait;
		}

		protected void ChainWait()
		{
			foreach (CharacterUnit c in chainUnits)
			{
				if (!c.isLastAction)
					return;
			}
			phase = AttackPhase.Compute;
		}

		protected void ComputeCommit()
		{
			foreach (CharacterUnit target in targets)
			{
				target.ComputeCommit();
			}
			// Landing hits builds the attacker's chakra.
			if (atkType == CharacterBase.UseAttackType.Attack && 0 < targets.Count)
				unit.AddChakra(1);
			phase = AttackPhase.FollowStart;
		}

		protected void FollowStart()
		{
			phase = AttackPhase.FollowWait;
		}

		protected void FollowWait()
		{
			result = new ResultUpdate(targets);
			phase = AttackPhase.Result;
		}

		protected void ResultUpdate()
		{
			if (result == null || result.Update())
				phase = AttackPhase.End;
		}

		protected void EndPhase()
		{
			unit.attackType = CharacterBase.UseAttackType.Attack;
			phase = AttackPhase.Finished;
		}

		protected void BeginBlindScreen()
		{
			blind = true;
			if (gm)
				gm.SetBlind(true);
		}

		protected void EndBlindScreen()
		{
			if (!blind)
				return;
			blind = false;
			if (gm)
				gm.SetBlind(false);
		}

		protected void StartSkillLabel(string label)
		{
			if (gm && !string.IsNullOrEmpty(label))
				gm.ShowCutInLabel(label);
		}

		protected void StartCutIn()
		{
			if (gm)
				gm.PlayCutIn(unit);
		}

		// Ends the attack where it stands (the battle is leaving this turn).
		public virtual void Destroy()
		{
			EndBlindScreen();
			move = null;
			phase = AttackPhase.Finished;
		}
	}
}
