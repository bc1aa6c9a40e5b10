/*
 * Tracks the boss boosts that are active in a battle. Each boost is wrapped in a Contains entry
 * that holds its own copy of the boost, a remaining turn count and the map index where it was
 * added. Every query, such as IsNoUseChakra or GetHealHp, goes through BoostSuccess. BoostSuccess
 * visits the active entries of the asked type and removes an entry when its callback reports
 * false. As a result, querying a turn-based boost keeps it, while querying a boost that is not
 * turn-based consumes it. TurnNext counts turn-based boosts down and drops those that reach zero.
 * MileStone snapshots the list and can restore it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossBoostData
{
	/// <summary>
	/// Serializable snapshot of the boost list. Record stores the current boost objects, whose
	/// boostTurn has been synced to the remaining turns by TurnNext. Reflect appends them to
	/// outData without clearing it, with no first-turn bonus and with mapIndex -1.
	/// </summary>
	[Serializable]
	public class MileStone
	{
		public BossBoost[] boosts = new BossBoost[0];

		public MileStone()
		{
		}

		public void Record(BossBoostData data)
		{
			this.boosts = data.boosts.ConvertAll<BossBoost>((BossBoostData.Contains b) => b.boost).ToArray();
		}

		public void Reflect(BossBoostData outData)
		{
			outData.SetBoost(false, -1, this.boosts);
		}
	}

	/// <summary>
	/// One active boost entry. The turn field counts down independently and is copied back into the
	/// boost's boostTurn.
	/// </summary>
	private class Contains
	{
		public BossBoost boost;

		public EntangledInt turn;

		public int mapIndex = -1;

		public BossBoost.BoostType boostType
		{
			get
			{
				return this.boost.boostType;
			}
		}

		/// <summary>
		/// A first-turn entry gets one extra turn. For example, boostTurn 3 gives turn 4, so after
		/// the first TurnNext three turns still remain.
		/// </summary>
		public Contains(BossBoost boost, bool isFirst, int mapIndex)
		{
			this.boost = boost.Clone();
			this.turn = new EntangledInt(boost.boostTurn + ((!isFirst) ? 0 : 1));
			this.mapIndex = mapIndex;
		}

		/// <summary>
		/// Removes the first-turn extra. For example, turn 4 with boostTurn 3 becomes 3. After any
		/// TurnNext the two values are equal, so this has no effect.
		/// </summary>
		public void MaxTurnFormat()
		{
			this.turn.Value = Mathf.Min(this.turn.Value, this.boost.boostTurn);
		}

		/// <summary>
		/// A boost that is not turn-based stays active for as long as its entry exists. A
		/// turn-based boost is active only while turns remain.
		/// </summary>
		public bool IsBoost()
		{
			return this.boost != null && (0 < this.turn.Value || !this.boost.IsBoostTypeAtTurn());
		}

		public bool IsBoostTypeAtTurn()
		{
			return this.boost.IsBoostTypeAtTurn();
		}

		/// <summary>
		/// Returns false only when a turn-based boost has just run out; the caller then removes the
		/// entry. Boosts that are not turn-based always return true and are kept.
		/// </summary>
		public bool TurnNext()
		{
			if (this.boost.IsBoostTypeAtTurn())
			{
				this.turn.Value = this.turn.Value - 1;
				this.boost.boostTurn = this.turn.Value;
				return 0 < this.boost.boostTurn;
			}
			return true;
		}
	}

	private List<BossBoostData.Contains> boosts = new List<BossBoostData.Contains>();

	/// <summary>
	/// Cursor into boosts for the displayed text. It is clamped on read because entries can be
	/// removed after it has advanced.
	/// </summary>
	private int textIdx;

	public BossBoostData()
	{
	}

	public void SetBoost(BossBoost boost, int mapIndex)
	{
		this.SetBoost(true, mapIndex, new BossBoost[]
		{
			boost
		});
	}

	private void SetBoost(bool isFirstTurn, int mapIndex, params BossBoost[] boostList)
	{
		foreach (BossBoost current in boostList)
		{
			if (current != null)
			{
				this.boosts.Add(new BossBoostData.Contains(current, isFirstTurn, mapIndex));
			}
		}
	}

	public void MaxTurnFormat()
	{
		for (int i = this.boosts.Count - 1; 0 <= i; i--)
		{
			this.boosts[i].MaxTurnFormat();
		}
	}

	public bool isBoost
	{
		get
		{
			for (int i = this.boosts.Count - 1; 0 <= i; i--)
			{
				if (this.boosts[i].IsBoost())
				{
					return true;
				}
			}
			return false;
		}
	}

	public void NextBoostText()
	{
		int count = this.boosts.Count;
		if (count == 0)
		{
			return;
		}
		// Wraps around. For example, with 3 entries and textIdx 2, the index becomes 3 and is
		// reset to 0.
		if (count <= ++this.textIdx)
		{
			this.textIdx = 0;
		}
	}

	public string GetBoostText()
	{
		int count = this.boosts.Count;
		if (count <= 0)
		{
			return string.Empty;
		}
		this.textIdx = Mathf.Min(count - 1, this.textIdx);
		return SingleObject<ExternalData>.instance.GetBossBoostText(this.boosts[this.textIdx].boost, false);
	}

	/// <summary>
	/// Walks from last to first so that RemoveAt(i) does not shift entries that have not yet been
	/// visited. Inactive entries are skipped, so they are neither passed to the callback nor
	/// removed.
	/// </summary>
	private void BoostSuccess(Func<BossBoostData.Contains, bool> success)
	{
		for (int i = this.boosts.Count - 1; 0 <= i; i--)
		{
			BossBoostData.Contains contains = this.boosts[i];
			if (contains.IsBoost() && !success(contains))
			{
				this.boosts.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Runs success on each active entry of the given type. The return value keeps turn-based
	/// entries and removes entries that are not turn-based, which makes those one-shot boosts
	/// single-use. Entries of other types are always kept.
	/// </summary>
	private void BoostSuccess(BossBoost.BoostType type, Action<BossBoostData.Contains> success)
	{
		this.BoostSuccess((BossBoostData.Contains b) =>
		{
			if (b.boostType == type)
			{
				success(b);
				return b.IsBoostTypeAtTurn();
			}
			return true;
		});
	}

	public void TurnNext()
	{
		this.BoostSuccess((BossBoostData.Contains b) => b.TurnNext());
	}

	public bool IsNoUseChakra()
	{
		bool result = false;
		this.BoostSuccess(BossBoost.BoostType.NoUseChakra, delegate(BossBoostData.Contains b)
		{
			result = true;
		});
		return result;
	}

	/// <summary>
	/// Sums boostParam1 over HealHp entries added on an earlier map than currentMap. Every active
	/// HealHp entry still goes through the callback, so a one-shot entry is removed even when its
	/// mapIndex leaves it out of the sum.
	/// </summary>
	public int GetHealHp(int currentMap)
	{
		int result = 0;
		this.BoostSuccess(BossBoost.BoostType.HealHp, delegate(BossBoostData.Contains b)
		{
			if (b.mapIndex < currentMap)
			{
				result += b.boost.boostParam1;
			}
		});
		return result;
	}

	/// <summary>
	/// The counterpart of GetHealHp: it sums entries whose mapIndex is at or beyond currentMap.
	/// Removal of one-shot entries follows the same rule.
	/// </summary>
	public int GetFirstHealHp(int currentMap)
	{
		int result = 0;
		this.BoostSuccess(BossBoost.BoostType.HealHp, delegate(BossBoostData.Contains b)
		{
			if (currentMap <= b.mapIndex)
			{
				result += b.boost.boostParam1;
			}
		});
		return result;
	}

	/// <summary>
	/// ORs the boostParam1 bitmasks of all ImmuneDebuff entries, then tests them against the mask
	/// for the single requested type.
	/// </summary>
	public bool IsImmuneDebuff(BossBoost.ImmuneType immuneType)
	{
		int immuneData = 0;
		this.BoostSuccess(BossBoost.BoostType.ImmuneDebuff, delegate(BossBoostData.Contains b)
		{
			immuneData |= b.boost.boostParam1;
		});
		return immuneData != 0 && (BossBoost.GetImmuneMask(new BossBoost.ImmuneType[]
		{
			immuneType
		}) & immuneData) != 0;
	}

	public bool IsDoubleHealChakra()
	{
		bool result = false;
		this.BoostSuccess(BossBoost.BoostType.DoubleHealChakra, delegate(BossBoostData.Contains b)
		{
			result = true;
		});
		return result;
	}

	/// <summary>
	/// Multiplies together one factor per entry, where boostParam1 is read as a percentage added to
	/// 1. For example, values 20 and 50 give 1.2 × 1.5 = 1.8. With no entries the result is 1.
	/// </summary>
	public float GetMultiplyDamage()
	{
		float result = 1f;
		this.BoostSuccess(BossBoost.BoostType.MultiplyDamage, delegate(BossBoostData.Contains b)
		{
			result *= 1f + (float)b.boost.boostParam1 * 0.01f;
		});
		return result;
	}

	/// <summary>
	/// Adds up barrier amounts and remaining turns across all Barrier entries. It returns true if
	/// at least one entry was found.
	/// </summary>
	public bool IsBarrier(out int barrier, out int turn)
	{
		int bBar = 0;
		int bTur = 0;
		bool result = false;
		this.BoostSuccess(BossBoost.BoostType.Barrier, delegate(BossBoostData.Contains b)
		{
			bBar += b.boost.boostParam1;
			bTur += b.turn.Value;
			result = true;
		});
		barrier = bBar;
		turn = bTur;
		return result;
	}

	public bool IsFullHeal()
	{
		bool heal = false;
		this.BoostSuccess(BossBoost.BoostType.FullHeal, delegate(BossBoostData.Contains b)
		{
			heal = true;
		});
		return heal;
	}

	public bool IsFullChakra()
	{
		bool result = false;
		this.BoostSuccess(BossBoost.BoostType.FullChakra, delegate(BossBoostData.Contains b)
		{
			result = true;
		});
		return result;
	}
}
