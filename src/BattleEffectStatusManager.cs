using System.Collections.Generic;
using UnityEngine;
using BattleCompute;

// The list of a unit's active buffs and debuffs in its battle detail: one icon each, with its
// remaining turns and, for ranked ones, its rank.
public class BattleEffectStatusManager : MonoBehaviour
{
	public UIGrid grid;
	public BattleBuffIcon iconPrefab;
	readonly List<BattleBuffIcon> icons = new List<BattleBuffIcon>();
	CharacterUnit unit;

	public void SetAllEffectStatuses(CharacterUnit unit)
	{
		this.unit = unit;
		int n = 0;
		foreach (IBuff buff in unit.buff)
		{
			if (!buff.isActive)
				continue;
			if (icons.Count <= n)
			{
				BattleBuffIcon icon = Instantiate(iconPrefab);
				icon.cachedTransform.parent = grid.transform;
				icon.Init();
				icons.Add(icon);
			}
			BattleBuffIcon bi = icons[n++];
			bi.cachedGameObject.SetActive(true);
			bi.name = buff.buffType.ToString();
			bi.rank = BuffStatus.IsRankType(buff.buffType) ? (buff.isDebuff ? -buff.rank : buff.rank) : 0;
			bi.count = buff.turn;
		}
		for (int i = n; i < icons.Count; ++i)
		{
			icons[i].cachedGameObject.SetActive(false);
		}
		grid.Reposition();
	}

	// In a league battle the opponent's turn changes the turns left while the detail is open.
	public void LeagueUpdate()
	{
		if (unit)
			SetAllEffectStatuses(unit);
	}
}
