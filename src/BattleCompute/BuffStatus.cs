using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleCompute
{
	// The timed buffs of one unit, one slot per BuffType. Enumerating gives the active ones.
	public class BuffStatus : IEnumerable<IBuff>
	{
		public static readonly int cachedEnumLength = Enum.GetValues(typeof(BuffType)).Length;

		public const int MaxRank = 5;

		// Rank to rate tables of the rank-up buffs.
		public static float gGetCriticalRiseRate(int rank) { return 1f + 0.5f * Mathf.Clamp(rank, 0, MaxRank); }
		public static float gGetCriticalDamageRate(int rank) { return 1f + 0.1f * Mathf.Clamp(rank, 0, MaxRank); }
		public static float gGetAttrKillerRate(int rank) { return 1f + 0.1f * Mathf.Clamp(rank, 0, MaxRank); }
		public static float gGetAdvUpRate(int rank) { return 1f + 0.1f * Mathf.Clamp(rank, 0, MaxRank); }
		public static float gGetResistRate(int rank) { return 0.2f * Mathf.Clamp(rank, 0, MaxRank); }

		public static bool IsRankType(BuffType type)
		{
			return BuffType.ResAtkDown <= type && type <= BuffType.ResRestrictArea
				|| BuffType.CriticalRise <= type && type <= BuffType.AttrKiller5;
		}

		public static bool IsDebuffType(BuffType type)
		{
			return BuffType.AtkDown <= type && type <= BuffType.RestrictArea && type != BuffType.SpeedUp;
		}

		// The debuff a resistance buff guards against.
		public static BuffType ResistOf(BuffType type)
		{
			switch (type)
			{
			case BuffType.ResAtkDown: return BuffType.AtkDown;
			case BuffType.ResSlip: return BuffType.Slip;
			case BuffType.ResHealBind: return BuffType.HealBind;
			case BuffType.ResBind: return BuffType.Bind;
			case BuffType.ResSkillBind: return BuffType.SkillBind;
			case BuffType.ResChangeBind: return BuffType.ChangeBind;
			case BuffType.ResChakraBind: return BuffType.ChakraBind;
			case BuffType.ResSpeedDown: return BuffType.SpeedDown;
			case BuffType.ResInvertHeal: return BuffType.InvertHeal;
			case BuffType.ResRestrictAttack: return BuffType.RestrictAttack;
			case BuffType.ResRestrictArea: return BuffType.RestrictArea;
			}
			return type;
		}

		class Buff : IBuff
		{
			public BuffType type;
			public int turnValue;
			public int rankValue;
			public float value;

			public BuffType buffType { get { return type; } }
			public BuffType resist { get { return ResistOf(type); } }
			public bool isActive { get { return 0 < turnValue; } }
			public bool isDebuff { get { return IsDebuffType(type); } }
			public int turn { get { return turnValue; } }
			public int rank { get { return rankValue; } }
			public int getInt { get { return isActive ? Mathf.RoundToInt(getFloat) : 0; } }

			public float getFloat
			{
				get
				{
					if (!isActive)
						return 0f;
					switch (type)
					{
					case BuffType.CriticalRise: return gGetCriticalRiseRate(rankValue);
					case BuffType.CriticalDamageUp: return gGetCriticalDamageRate(rankValue);
					case BuffType.AdvantageUp: return gGetAdvUpRate(rankValue);
					case BuffType.AttrKiller1:
					case BuffType.AttrKiller2:
					case BuffType.AttrKiller3:
					case BuffType.AttrKiller4:
					case BuffType.AttrKiller5: return gGetAttrKillerRate(rankValue);
					}
					return IsRankType(type) ? gGetResistRate(rankValue) : value;
				}
			}
		}

		readonly Buff[] buffs;

		public BuffStatus()
		{
			buffs = new Buff[cachedEnumLength];
			for (int i = 0; i < buffs.Length; ++i)
			{
				buffs[i] = new Buff { type = (BuffType)i };
			}
		}

		public IBuff GetBuff(BuffType type)
		{
			return buffs[(int)type];
		}

		// Adds a buff: rank types raise their rank (up to MaxRank) and extend their turns; value
		// types keep the larger value and the longer turns.
		public void AddBuff(BuffType type, float value, int turn)
		{
			Buff b = buffs[(int)type];
			if (IsRankType(type))
			{
				b.rankValue = Mathf.Clamp((b.isActive ? b.rankValue : 0) + Mathf.Max(1, Mathf.RoundToInt(value)), 0, MaxRank);
				b.turnValue = (b.isActive ? b.turnValue : 0) + turn;
			}
			else
			{
				b.value = b.isActive ? Mathf.Max(b.value, value) : value;
				b.turnValue = Mathf.Max(b.turnValue, turn);
			}
		}

		// The resist rate against the given debuff (0 = none, 1 or more = immune).
		public float GetResist(BuffType debuff)
		{
			float r = 0f;
			foreach (Buff b in buffs)
			{
				if (b.isActive && b.type != debuff && b.resist == debuff)
					r += b.getFloat;
			}
			return r;
		}

		// A barrier takes the damage of the hits until its value is spent; returns what gets through.
		public int Absorb(int damage)
		{
			Buff b = buffs[(int)BuffType.Barrier];
			if (!b.isActive || damage <= 0)
				return damage;
			int taken = Mathf.Min(damage, Mathf.RoundToInt(b.value));
			b.value -= taken;
			if (b.value < 1f)
				b.turnValue = 0;
			return damage - taken;
		}

		public bool isBind()
		{
			return buffs[(int)BuffType.Bind].isActive;
		}

		public bool isRestrictAttack()
		{
			return buffs[(int)BuffType.RestrictAttack].isActive;
		}

		public bool isDebuff()
		{
			foreach (Buff b in buffs)
			{
				if (b.isActive && b.isDebuff)
					return true;
			}
			return false;
		}

		public void Remove(BuffType type)
		{
			buffs[(int)type].turnValue = 0;
		}

		public void ResetDebuff()
		{
			foreach (Buff b in buffs)
			{
				if (b.isDebuff)
					b.turnValue = 0;
			}
		}

		// One turn passes for every buff.
		public void TurnUpdate()
		{
			foreach (Buff b in buffs)
			{
				if (0 < b.turnValue)
					b.turnValue--;
			}
		}

		// Buffs an attack is about to grant wait here until the attack commits its result.
		readonly List<KeyValuePair<BuffType, Vector2>> current = new List<KeyValuePair<BuffType, Vector2>>();

		public void AddCurrent(BuffType type, float value, int turn)
		{
			current.Add(new KeyValuePair<BuffType, Vector2>(type, new Vector2(value, turn)));
		}

		public void CurrentCommit()
		{
			foreach (var c in current)
			{
				AddBuff(c.Key, c.Value.x, (int)c.Value.y);
			}
			current.Clear();
		}

		// Drops what the current attack queued without granting it.
		public void CurrentReset()
		{
			current.Clear();
		}

		public IEnumerator<IBuff> GetEnumerator()
		{
			foreach (Buff b in buffs)
			{
				if (b.isActive)
					yield return b;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
