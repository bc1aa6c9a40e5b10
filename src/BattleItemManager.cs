using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameBattle;

// The potions of the battle: beaten enemies leave one where they fell; it shows after its wait
// turns, ranks up with time and is taken by aiming an action at it.
public class BattleItemManager
{
	public enum PotionType
	{
		Heal,
		Chakra,
		ChangeRange,
		ResetDebuff,
	}

	// A potion's data: its kind, starting rank (type 0/1/2), the turns before it shows and
	// between rank-ups (growth null: it never ranks up).
	[Serializable]
	public class ItemStatus
	{
		public PotionType potionType;
		public int type;
		public EntangledInt turn = new EntangledInt(1);
		public EntangledInt growth = new EntangledInt(2);
		public bool initPos = true;
		public bool wait;
	}

	// The potions of an interrupted battle.
	[Serializable]
	public class MileStone
	{
		public BattleItemPotion.MileStone[] potions = new BattleItemPotion.MileStone[0];
		public int drops;
	}

	readonly List<BattleItemTypedPotion> items = new List<BattleItemTypedPotion>();
	readonly Action<PotionType, GameUtility.ItemLevelType> useCall;
	readonly Action<PotionType, GameUtility.ItemLevelType, Vector2> getCall;
	int drops;
	BattleItemRoulette roulette;
	UITexture rouletteView;

	public BattleItemManager(Action<PotionType, GameUtility.ItemLevelType> useCall, Action<PotionType, GameUtility.ItemLevelType, Vector2> getCall)
	{
		this.useCall = useCall;
		this.getCall = getCall;
	}

	// A beaten enemy leaves each kind of potion of the roulette in turn.
	public void Drop(CharacterUnit unit)
	{
		ItemStatus status = new ItemStatus();
		status.potionType = (PotionType)(drops++ % Enum.GetValues(typeof(PotionType)).Length);
		status.type = unit.isBoss ? 1 : 0;
		Add(status, unit.mapPosition);
		Roulette(status.potionType);
	}

	BattleItemTypedPotion Add(ItemStatus status, Vector2 position)
	{
		BattleItemTypedPotion potion = new BattleItemTypedPotion(status.potionType);
		potion.Initialize();
		potion.SetGrowthStage(3);
		potion.SetEmitCallback(t => Effect("PotionEmit"));
		potion.SetMountEffectCallback(t => Effect("PotionMount"));
		potion.SetLevelCallback(t => Effect("PotionLevelUp"));
		potion.SetUseCallback(t => Effect("PotionUse"));
		potion.SetCommitCallback((s, level) => useCall(s.potionType, level));
		potion.SetResultCallback((s, level, p) => getCall(s.potionType, level, p));
		potion.SetStatus(status, position);
		items.Add(potion);
		return potion;
	}

	// The potions not taken yet and the count of drops, as a saved battle keeps them, and back on its resume.
	public MileStone Record()
	{
		MileStone saved = new MileStone();
		saved.drops = drops;
		saved.potions = items.Where(i => i.isUseItem()).Select(i =>
		{
			BattleItemPotion.MileStone potion = new BattleItemPotion.MileStone();
			potion.Record(i);
			return potion;
		}).ToArray();
		return saved;
	}

	public void Reflect(MileStone saved)
	{
		drops = saved.drops;
		foreach (BattleItemPotion.MileStone potion in saved.potions)
		{
			potion.Reflect(Add(potion.status, new Vector2(potion.mapPosition_x, potion.mapPosition_y)));
		}
	}

	// The draw spins the roulette over the potion kinds; it stops on the one drawn and shows while it turns.
	void Roulette(PotionType drawn)
	{
		GameManager gm = GameManager.instance;
		if (!roulette)
		{
			roulette = BattleItemRoulette.Create(gm.uiCamera, 240, 60, UnityEngine.Object.Instantiate(gm.container.commonLabelPrefab));
			rouletteView = new GameObject("itemRoulette").AddComponent<UITexture>();
			rouletteView.cachedTransform.SetParent(gm.container.panelHudRoot, false);
			roulette.SetUITexture(rouletteView);
		}
		ExternalData ed = SingleObject<ExternalData>.instance;
		string[] labels = Enum.GetNames(typeof(PotionType)).Select(n => ed.GetLanguageData("battle_potion_" + n.ToLower())).ToArray();
		roulette.RouletteStart(labels, (int)drawn);
	}

	static SpriteEffectController Effect(string name)
	{
		GameManager gm = GameManager.instance;
		return SpriteEffectController.Create(name, gm && gm.container ? gm.container.mapEffectFrontRoot : null);
	}

	public void TurnUpdate()
	{
		foreach (BattleItemTypedPotion item in items)
		{
			item.TurnUpdate();
		}
	}

	// An action aimed at a shown potion takes it.
	public void Pick(Vector2 point)
	{
		foreach (BattleItemTypedPotion item in items)
		{
			if (item.isUseItem() && item.IsHit(point))
			{
				item.Use();
				return;
			}
		}
	}

	public void Update()
	{
		if (roulette)
		{
			roulette.BattleUpdate();
			roulette.gameObject.SetActive(roulette.isMotion);
			rouletteView.gameObject.SetActive(roulette.isMotion);
		}
		for (int i = items.Count - 1; 0 <= i; --i)
		{
			BattleItemTypedPotion item = items[i];
			item.Update();
			if (item.isDestroy)
			{
				item.Destroy();
				items.RemoveAt(i);
			}
		}
	}

	// Potions stay on their map: a new map clears them.
	public void Clear()
	{
		foreach (BattleItemTypedPotion item in items)
		{
			item.Destroy();
		}
		items.Clear();
	}
}
