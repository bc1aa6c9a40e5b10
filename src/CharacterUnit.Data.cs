using System;
using UnityEngine;
using BattleCompute;

// Target side and range of an attack.
public class BaseParamInfo
{
	public enum Target
	{
		Enemy,
		Friend,
		Self,
	}

	public Target targetType;
	public CircleData circle;
}

public partial class CharacterUnit
{
	// One of the unit's three attacks (normal, skill, secret): its script, range and cost.
	public class AttackParamInfo : BaseParamInfo
	{
		public readonly UseAttackType atkType;
		public readonly Skill skill;
		public readonly CharacterUnitCompute compute;
		public readonly int consume;
		public readonly string exCounterLabel;
		// A range potion's widening of the circle.
		public float rangeRate = 1f;

		public AttackParamInfo(CharacterUnit owner, UseAttackType atkType, Skill skill)
		{
			this.atkType = atkType;
			this.skill = skill;
			compute = new CharacterUnitCompute(skill, atkType);
			ExternalData ed = SingleObject<ExternalData>.instance;
			uint circleId = skill != null && 0 < skill.circleId ? skill.circleId : owner.unitInfo.circleNormalId;
			circle = ed.GetCircleData(circleId);
			consume = skill != null ? (int)skill.chakra : 0;
			exCounterLabel = skill != null ? ed.GetLanguageData(skill.langNameID) : string.Empty;
			targetType = compute.isSupport ? Target.Friend : Target.Enemy;
		}

		// A normal attack or a range of width 0 hits one target only.
		public bool isSingle
		{
			get { return atkType == UseAttackType.Attack || circle == null || circle.width <= 0f; }
		}

		// Reach of the attack on the map.
		public float range
		{
			get { return (circle != null && 0f < circle.width ? circle.width : CharacterUnit.NormalRange) * rangeRate; }
		}
	}

	public const float NormalRange = 150f;

	// What a saved battle keeps of one unit.
	[Serializable]
	public class InterruptedUnit
	{
		public uint unitId;
		public ulong charaNo;
		public int life;
		public int chakra;
		public bool alive;
		public float px, py;

		public void Record(CharacterUnit unit, Vector2 point)
		{
			unitId = unit.unitInfo != null ? unit.unitInfo.id : 0;
			charaNo = unit.charaData != null ? unit.charaData.chara_no : 0;
			life = unit.hp;
			chakra = unit.chakra;
			alive = unit.isAlive;
			px = point.x;
			py = point.y;
		}

		public void Reflect(CharacterUnit unit)
		{
			unit.chakra = chakra;
			unit.mapPosition = new Vector2(px, py);
			if (unit.isEnemy && unit.life != null)
				unit.life.Value = life;
		}
	}

	// A movement of a unit on the field that runs over several frames.
	public abstract class UnitActionData
	{
		public readonly CharacterUnit unit;

		protected UnitActionData(CharacterUnit unit)
		{
			this.unit = unit;
		}

		// Returns true when the action is over.
		public abstract bool Update();
	}

	// Vanishes from where the unit stands and appears at the target point. The prepare call must
	// return true before the unit appears; the arrive call runs on arrival.
	public class TeleportUnitData : UnitActionData
	{
		public Vector2 exitPoint;
		readonly Vector3 target;
		readonly bool hasTarget;
		float wait;
		readonly Func<bool> arrive;
		readonly Func<bool> prepare;
		bool arrived;

		public TeleportUnitData(CharacterUnit unit, Vector3 target, Func<bool> arrive, Func<bool> prepare) : base(unit)
		{
			this.target = target;
			hasTarget = true;
			this.arrive = arrive;
			this.prepare = prepare;
			exitPoint = unit.mapPosition;
		}

		// Leaves the field after wait seconds; end runs when it is gone.
		public TeleportUnitData(CharacterUnit unit, float wait, Func<bool> end) : base(unit)
		{
			this.wait = wait;
			arrive = end;
			exitPoint = GameBattle.GameUtility.BackPosition;
		}

		public override bool Update()
		{
			if (arrived)
				return true;
			if (0f < wait)
			{
				wait -= Time.deltaTime;
				return false;
			}
			if (prepare != null && !prepare())
				return false;
			unit.mapPosition = hasTarget ? (Vector2)target : exitPoint;
			arrived = true;
			if (arrive != null)
				arrive();
			return true;
		}
	}

	// Walks from one point to another in a fixed time.
	public class MoveUnitData : UnitActionData
	{
		const float MoveTime = 0.3f;
		readonly Vector2 from;
		readonly Vector2 to;
		readonly Action<CharacterUnit> end;
		float t;

		public MoveUnitData(CharacterUnit unit, Vector2 from, Vector2 to, bool run, Action<CharacterUnit> end) : base(unit)
		{
			this.from = from;
			this.to = to;
			this.end = end;
			unit.mapPosition = from;
			if (run)
				t = 0.5f;
		}

		public override bool Update()
		{
			t = Mathf.Min(1f, t + Time.deltaTime / MoveTime);
			unit.mapPosition = Vector2.Lerp(from, to, t);
			if (t < 1f)
				return false;
			if (end != null)
				end(unit);
			return true;
		}
	}
}
