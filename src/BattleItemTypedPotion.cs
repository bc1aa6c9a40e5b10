using UnityEngine;

// A potion of one of the four kinds; its sprites are named after the kind and rank
// ("potion_heal_1".."3"). Taking it commits its effect at once and reports its result when the
// rise and sparkles have played.
public class BattleItemTypedPotion : BattleItemPotion
{
	readonly BattleItemManager.PotionType type;
	bool resulted;

	public BattleItemTypedPotion(BattleItemManager.PotionType type)
	{
		this.type = type;
	}

	string imageName { get { return "potion_" + type.ToString().ToLowerInvariant() + "_"; } }
	protected override string cNormalImage { get { return imageName + 1; } }
	protected override string cRareImage { get { return imageName + 2; } }
	protected override string cSRareImage { get { return imageName + 3; } }
	public override BattleItemManager.PotionType potionType { get { return type; } }

	protected override BattleParticle.TextureType getParticleTex
	{
		get
		{
			switch (type)
			{
			case BattleItemManager.PotionType.Heal: return BattleParticle.TextureType.Heal;
			case BattleItemManager.PotionType.Chakra: return BattleParticle.TextureType.Chakra;
			case BattleItemManager.PotionType.ChangeRange: return BattleParticle.TextureType.Range;
			default: return BattleParticle.TextureType.Dispel;
			}
		}
	}

	public void Use()
	{
		if (!isUseItem())
			return;
		PlayUseEffect();
		phase = PotionPhase.Visible;
		SetRiseUp(true);
		if (commitCall != null)
			commitCall(status, level);
	}

	public override void Update()
	{
		base.Update();
		if (phase == PotionPhase.Delete && !resulted)
		{
			resulted = true;
			if (resultCall != null)
				resultCall(status, level, mapPosition);
		}
	}
}
