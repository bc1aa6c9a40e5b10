using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameBattle;

// The battle's view pieces: the combo's chakra spheres and hit-count bonus, the turn order's
// speed viewer, the spot on the aimed target and the mission's gimmick symbols.
public partial class GameManager : MonoBehaviour
{
	readonly Dictionary<CharacterUnit, BattleComboSphere> comboSpheres = new Dictionary<CharacterUnit, BattleComboSphere>();
	readonly Dictionary<BuddyUnit, BattleSpeedIcon> speedIcons = new Dictionary<BuddyUnit, BattleSpeedIcon>();
	List<HitCountBonusData> hitCountBonus;
	BattleSpeedViewer speedViewer;
	BattleFieldSpot fieldSpot;
	GimmickSymbolManager gimmickSymbol;

	Transform hudRoot { get { return container ? container.panelHudRoot : cachedGameObject.transform; } }

	// The battle camera of the HUD (the roulette renders its labels beside it).
	public UICamera uiCamera { get { return container.CameraRoot.GetComponentInChildren<UICamera>(); } }

	void CreatePieces()
	{
		hitCountBonus = Resources.Load<HitCountBonus>("HitCountBonusData/" + HitCountBonus.GetAssetFile()).Clone();
		speedViewer = new GameObject("speedViewer").AddComponent<BattleSpeedViewer>();
		GameUtility.SetTransIdentity(speedViewer.cachedTransform, hudRoot);
		speedViewer.Initialize();
		fieldSpot = new GameObject("fieldSpot").AddComponent<BattleFieldSpot>();
		fieldSpot.transform.SetParent(container ? container.mapEffectFloorRoot : cachedGameObject.transform, false);
		gimmickSymbol = new GameObject("gimmickSymbol").AddComponent<GimmickSymbolManager>();
		gimmickSymbol.transform.SetParent(hudRoot, false);
	}

	void UpdatePieces()
	{
		foreach (BattleComboSphere sphere in comboSpheres.Values)
		{
			sphere.Update();
		}
		speedViewer.BattleUpdate();
	}

	void DestroyPieces()
	{
		foreach (BattleComboSphere sphere in comboSpheres.Values)
		{
			sphere.Destroy();
		}
		comboSpheres.Clear();
		if (gimmickSymbol)
			gimmickSymbol.Delete();
		BattleSpeedIcon.Reset();
	}

	// The combo's chakra flies from the hit target to its unit; a unit that can take no more loses it there.
	void EmitComboSphere(CharacterUnit unit, int chakra, Vector2 position)
	{
		BattleComboSphere sphere;
		if (!comboSpheres.TryGetValue(unit, out sphere))
		{
			sphere = new BattleComboSphere(CreateComboParticle, unit, value => unit.AddChakra(Mathf.Max(0, value - unit.chakra)));
			comboSpheres[unit] = sphere;
		}
		sphere.UpdateValue(unit.chakra);
		if (unit.chakra < CharacterUnit.MaxChakra && !unit.buff.GetBuff(BattleCompute.BuffType.ChakraBind).isActive)
			sphere.Collect(Mathf.Min(unit.chakra + chakra, CharacterUnit.MaxChakra), position);
		else
			sphere.LostEmit(position);
	}

	BattleParticle CreateComboParticle()
	{
		BattleParticle bp = new GameObject("comboSphere").AddComponent<BattleParticle>();
		bp.cachedTransform.SetParent(hudRoot, false);
		return bp;
	}

	// A player's combo that reaches a hit count of the bonus table shows the gems it earns.
	void EmitHitCountBonus(CharacterUnit attacker)
	{
		if (!attacker.isPlayer)
			return;
		foreach (HitCountBonusData bonus in hitCountBonus.Where(b => b.hit_count == hitCount))
		{
			int[] gems = { bonus.nor_gem, bonus.rare_gem, bonus.sp_gem };
			for (int i = 0; i < gems.Length; ++i)
			{
				if (0 < gems[i])
					CreateStatusLabel(string.Format("{0} x{1}", ed.GetLanguageData("common_item_" + (i + 3)), gems[i]), new Vector2(0f, 120f));
			}
		}
	}

	// The speed viewer shows the round's turn order; a pair's icon (of its front unit at the round's start, kept
	// through a swap) leaves it when the pair has acted.
	void OpenSpeedViewer(List<BuddyUnit> order)
	{
		CloseSpeedViewer();
		for (int i = 0; i < order.Count; ++i)
		{
			BattleSpeedIcon icon = new GameObject("speedIcon").AddComponent<BattleSpeedIcon>();
			icon.Initialize();
			icon.SetIcon(order[i].front, i);
			speedViewer.AddSpeedIcon(icon);
			icon.SetSide(order.Count < 2 ? 0f : (float)i / (order.Count - 1), speedViewer.getIconWidth, speedViewer.getOffset);
			speedIcons[order[i]] = icon;
		}
		speedViewer.Open();
	}

	void RemoveSpeedIcon(BuddyUnit buddy)
	{
		BattleSpeedIcon icon;
		if (buddy != null && speedIcons.TryGetValue(buddy, out icon))
		{
			speedIcons.Remove(buddy);
			speedViewer.RemoveSpeedIcon(icon);
		}
	}

	void CloseSpeedViewer()
	{
		foreach (BuddyUnit buddy in speedIcons.Keys.ToArray())
		{
			RemoveSpeedIcon(buddy);
		}
		speedViewer.Close();
	}

	// The spot marks the target an attack aims at while it runs.
	void SetFieldSpot(CharacterUnit target)
	{
		fieldSpot.view = target;
		fieldSpot.target = target ? target.cacheTrans : null;
		fieldSpot.length = Map.CellSize;
	}
}
