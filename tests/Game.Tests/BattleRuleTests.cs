/*
 * Tests battle rules on units built outside a battle by Player and Enemy, or inside the loaded
 * battle scene by LoadBattle, after editing the ability or skill scripts in ed that those units
 * read. Hit gives each attack the same random seed, so two hits differing only in the rule under
 * test can be compared by their damage or its ratio. Potions are checked through the callbacks
 * that BattleItemManager calls.
 */
using System.Collections.Generic;
using System.Linq;
using BattleCompute;
using UnityEngine;
using Xunit;
using AtkType = CharacterBase.UseAttackType;

namespace Game.Tests
{
	// The battle rules of the first commit's BattleScript, boss boost and potion code, on units set
	// up as the battle process sets up its deck and a map's enemies, hit as AttackInfo hits.
	public class BattleRuleTests : GameTest
	{
		/// <summary>
		/// These two values are handed to every unit that Player builds in one test; xUnit makes a
		/// new instance of the class per test, so each test gets its own.
		/// </summary>
		readonly EntangledInt life = new EntangledInt(0);
		readonly EntangledInt maxLife = new EntangledInt(0);

		/// <summary>
		/// Runs before every test, so each one starts from the home screen with the game data
		/// loaded.
		/// </summary>
		public BattleRuleTests()
		{
			BootToHome();
		}

		// The first story mission's battle (or that mission's), with the mission team on the field.
		GameManager LoadBattle(uint missionId = 100101)
		{
			um.SetSelectMissionData(missionId);
			UnityEngine.SceneManagement.SceneManager.LoadScene("SceneBattle");
			// Waits until the scene's GameManager exists and holds at least one of the player's
			// units; otherwise the test fails here.
			Assert.True(RunUntil(() => GameManager.instance != null && GameManager.instance.GetMyUnits().Any()), "the battle never started");
			return GameManager.instance;
		}

		CharacterUnit Player(ulong charaNo)
		{
			Net.CharaData data = ed.GetPlayerCharaData(charaNo);
			CharacterUnit u = new GameObject("Unit").AddComponent<CharacterUnit>();
			// The unit record comes from the chara data's chara_id, so the unit is set up from the
			// player's own character and not directly from a unit id.
			u.SetupPlayer(data, ed.GetUnit(data.chara_id), life, maxLife, false);
			return u;
		}

		CharacterUnit Enemy(uint unitId)
		{
			CharacterUnit u = new GameObject("Unit").AddComponent<CharacterUnit>();
			// Only the unit id varies between the tests' enemies; the other arguments stay fixed.
			u.SetupEnemy(ed.GetUnit(unitId), 10, 0, BossBase.Parts.Invalid);
			return u;
		}

		// One hit, computed and committed; the damage it did, -1 when it was evaded.
		static int Hit(CharacterUnit attacker, CharacterUnit target, AtkType type = AtkType.Attack)
		{
			// Reseeding before each hit makes every hit draw the same rolls, so a change in damage
			// comes from the rule and not from chance.
			Random.InitState(7);
			target.computeResult.Reset();
			attacker.GetParamInfo(type).compute.Compute(attacker, target);
			// The damage is read before ComputeCommit, because the commit applies the result to
			// the target.
			int damage = target.computeResult.miss != 0 ? -1 : target.computeResult.damage;
			target.ComputeCommit();
			return damage;
		}

		[Fact]
		public void ResistanceStopsItsDebuffButNotTheHit()
		{
			ed.GetUnit(9003).abilityScript = "ResBind:100%";
			CharacterUnit binder = Player(5);	// skill: Attack:100%&Bind:100%,1
			CharacterUnit plain = Enemy(9001);
			CharacterUnit resistant = Enemy(9003);

			// The damage of this hit is not used; only the debuff it leaves on plain is checked.
			Hit(binder, plain, AtkType.Skill);
			Assert.True(0 < Hit(binder, resistant, AtkType.Skill));

			Assert.True(plain.buff.isBind());
			Assert.False(resistant.buff.isBind());
		}

		[Fact]
		public void AttrKillerRaisesDamageOnItsAttributeOnly()
		{
			ed.GetSkill(103).script = "AddAttrKiller:2,3,2";	// attribute 2, rank 3, 2 turns
			CharacterUnit user = Player(3);
			CharacterUnit water = Enemy(9002);	// attribute 2
			CharacterUnit fire = Enemy(9003);	// attribute 3
			int waterBefore = Hit(user, water);
			int fireBefore = Hit(user, fire);

			// The skill aimed at its own user applies the attribute killer to that user.
			Hit(user, user, AtkType.Skill);

			Assert.Equal(1.3f, Hit(user, water) / (float)waterBefore, 2);
			Assert.Equal(fireBefore, Hit(user, fire));
			// Two turn updates use up the killer's 2 turns, so the next hit on water does its old
			// damage.
			user.TurnUpdate();
			user.TurnUpdate();
			Assert.Equal(waterBefore, Hit(user, water));
		}

		[Fact]
		public void FieldBuffLevelFallsWithDistanceFromItsOwner()
		{
			PassiveSkill field = ed.GetFieldSkills(402);	// unit 1003's field
			field.script = "AtkRise:10/60";
			field.circleId = 2;	// 160 wide
			GameManager gm = LoadBattle();
			CharacterUnit owner = gm.GetMyUnits().First(u => u.unitInfo.id == 1003);
			CharacterUnit ally = gm.GetMyUnits().First(u => u.unitInfo.id == 1002);
			BattleScript.FieldBuff buff = owner.getFieldBuff;
			owner.mapPosition = new Vector2(100f, 100f);

			Assert.Equal(5, buff.GetLevelInt(owner.mapPosition + new Vector2(80f, 0f)));
			Assert.Equal(3, buff.GetLevelInt(owner.mapPosition + new Vector2(0f, 100f)));
			Assert.Equal(0, buff.GetLevelInt(owner.mapPosition + new Vector2(160f, 0f)));

			// The ally stands 100 away, the distance at which the level check above gives 3.
			ally.mapPosition = owner.mapPosition + new Vector2(-100f, 0f);
			ally.RefreshPassive();
			Assert.Equal(40, ally.passive.atkRise);	// 10 + 50 * 0.6
			owner.RefreshPassive();
			Assert.Equal(100, owner.passive.atkRise);	// its own ability only
		}

		[Fact]
		public void ScapeGoatEvadesUnlessTheAttackerSeesThroughIt()
		{
			ed.GetUnit(9001).abilityScript = "ScapeGoat:100%";
			ed.GetUnit(1002).abilityScript = "ScapeGoatSensor:100%";
			CharacterUnit goat = Enemy(9001);

			Assert.Equal(-1, Hit(Player(1), goat));
			// Full life after the miss shows that the commit took no life from the goat.
			Assert.Equal(goat.maxHp, goat.hp);
			Assert.True(0 < Hit(Player(2), goat));
		}

		[Fact]
		public void BossBoostLastsItsTurnsAfterTheTurnItCame()
		{
			GameManager gm = LoadBattle();
			CharacterUnit user = gm.GetMyUnits().First();
			CharacterUnit foe = Enemy(9101);
			BossBoostData boost = user.bossBoost;	// the team's boost, shared by every unit of the deck
			Assert.NotNull(boost);
			Assert.All(gm.GetAllMyUnitPlate(), u => Assert.Same(boost, u.bossBoost));
			int plain = Hit(user, foe);
			BossBoost multiply = new BossBoost { boostType = BossBoost.BoostType.MultiplyDamage, boostTurn = 2, boostParam1 = 50 };

			boost.SetBoost(multiply, 0);
			// boostParam1 of 50 gives 1.5 times the plain damage.
			Assert.Equal(1.5f, Hit(user, foe) / (float)plain, 2);
			// A boost of 2 turns is still on after two TurnNext calls and ends on the third,
			// because the turn it came in is not counted.
			boost.TurnNext();
			boost.TurnNext();
			Assert.True(boost.isBoost);
			boost.TurnNext();
			Assert.False(boost.isBoost);
			Assert.Equal(plain, Hit(user, foe));

			boost.SetBoost(multiply, 0);
			boost.MaxTurnFormat();	// a new map drops the turn it came
			boost.TurnNext();
			boost.TurnNext();
			Assert.False(boost.isBoost);

			boost.SetBoost(new BossBoost { boostType = BossBoost.BoostType.FullHeal }, 0);
			Assert.True(boost.IsFullHeal());
			Assert.False(boost.IsFullHeal());	// used up at once

			// With no chakra, the secret cannot be used until the NoUseChakra boost is set.
			user.chakra = 0;
			Assert.False(user.CanUse(AtkType.Secret));
			boost.SetBoost(new BossBoost { boostType = BossBoost.BoostType.NoUseChakra, boostTurn = 1 }, 0);
			boost.SetBoost(new BossBoost { boostType = BossBoost.BoostType.DoubleHealChakra, boostTurn = 1 }, 0);
			boost.SetBoost(new BossBoost { boostType = BossBoost.BoostType.ImmuneDebuff, boostTurn = 1, boostParam1 = BossBoost.GetImmuneMask(BossBoost.ImmuneType.AtkDown) }, 0);
			Assert.True(user.CanUse(AtkType.Secret));	// the player's secret costs nothing
			user.AddChakra(2);
			// Chakra starts at 0, so adding 2 and ending at 4 shows the DoubleHealChakra boost
			// doubled the gain.
			Assert.Equal(4, user.chakra);
			Hit(Enemy(9002), user, AtkType.Skill);	// skill: Attack:110%&AtkDown:15%,2
			// The AtkDown immunity mask blocks the debuff from the enemy's skill.
			Assert.False(user.buff.GetBuff(BuffType.AtkDown).isActive);
		}

		[Fact]
		public void ABonusCharacterFightsWithItsStagesRatesOfLifeAndAttack()
		{
			// This unit is built before the event stage is chosen, so it keeps its plain life and
			// attack for comparison.
			CharacterUnit plain = Player(3);	// unit 1003 on no bonus stage
			um.SetSelectStageData(0, ed.GetStageData(101), () => { });	// the event stage: 1003 at 1500 / 1000 of its life and attack
			GameManager gm = LoadBattle(110101);
			CharacterUnit boosted = gm.GetMyUnits().First(u => u.unitInfo.id == 1003);

			Assert.Equal(Mathf.RoundToInt(plain.baseHp * 1.5f), boosted.baseHp);
			Assert.Equal(Mathf.RoundToInt(plain.power * 1.5f), boosted.power);
			// The boosted unit's maxHp equals the sum, over every plate of the team, of base life
			// plus hpRise, so its raised base life counts toward that total.
			Assert.Equal(gm.GetAllMyUnitPlate().Sum(u => u.baseHp + u.ability.hpRise), boosted.maxHp);
		}

		[Fact]
		public void ASeasonsCriticalRuleMakesTheHitCritical()
		{
			CharacterUnit user = Player(3);
			CharacterUnit foe = Enemy(9001);
			int plain = Hit(user, foe);

			user.SetRule(new[] { new RTPvPChamp.ClientRuleData { critical = new RTPvPChamp.LuckParam { valid = true, value = 9f } } });	// ten times the chance
			Assert.Equal(1.5f, Hit(user, foe) / (float)plain, 2);
		}

		[Fact]
		public void PotionShowsAfterItsTurnAndRanksUpAfterEachGrowth()
		{
			List<GameBattle.GameUtility.ItemLevelType> used = new List<GameBattle.GameUtility.ItemLevelType>();
			List<BattleItemManager.PotionType> kinds = new List<BattleItemManager.PotionType>();
			// The first callback records each potion used: its level goes to used and its kind to
			// kinds, in the order they are taken.
			BattleItemManager items = new BattleItemManager((type, level) => { used.Add(level); kinds.Add(type); }, (type, level, p) => { });
			Vector2[] spots = { new Vector2(100f, 100f), new Vector2(400f, 100f), new Vector2(700f, 100f) };
			CharacterUnit beaten = LoadBattle().GetEmUnits().First();
			foreach (Vector2 p in spots)
			{
				beaten.mapPosition = p;
				items.Drop(beaten);
			}

			// The first pick comes before any TurnUpdate, so the potion is not out yet and nothing
			// is recorded.
			items.Pick(spots[0]);
			Assert.Empty(used);	// not out yet
			for (int turn = 1; turn <= 10; turn++)
			{
				items.TurnUpdate();
				if (turn == 3)
					items.Pick(spots[0]);	// shown on turn 1, the growth of 2 turns still running
				if (turn == 4)
					items.Pick(spots[1]);
				if (turn == 10)
					items.Pick(spots[2]);
			}

			Assert.Equal(new[] { GameBattle.GameUtility.ItemLevelType.Normal, GameBattle.GameUtility.ItemLevelType.Rare, GameBattle.GameUtility.ItemLevelType.SRare }, used);
			// The beaten enemies leave the roulette's kinds in turn.
			Assert.Equal(new[] { BattleItemManager.PotionType.Heal, BattleItemManager.PotionType.Chakra, BattleItemManager.PotionType.ChangeRange }, kinds);
		}
	}
}
