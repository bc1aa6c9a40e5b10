using RTPvPChamp;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The league rules of the first commit: the championship bonuses and the duplicate-unit rule.
	public class RuleTests : GameTest
	{
		static LuckParam Luck(float value, params float[] steps)
		{
			LuckParam p = new LuckParam { valid = true, value = value, points = new LuckParam.Point[steps.Length / 2] };
			for (int i = 0; i < p.points.Length; i++)
			{
				p.points[i] = new LuckParam.Point { value = steps[i * 2], level = (int)steps[i * 2 + 1] };
			}
			return p;
		}

		[Fact]
		public void ChampionshipBonusesStepWithLuckAndApplyOnlyToMatchingUnits()
		{
			BootToHome();
			Unit unit = ed.GetUnit(1003);	// attribute 1, types 1 and 4
			ClientRuleData[] rules =
			{
				new ClientRuleData { maskType = MaskType.Attribute, attr = 1u << 1, damage = Luck(0.1f, 0.2f, 10, 0.3f, 20) },
				new ClientRuleData { maskType = MaskType.Attribute, attr = 1u << 2, damage = Luck(0.5f) },
				new ClientRuleData { maskType = MaskType.Type, type = 1u << 4, critical = Luck(0.5f) },
				new ClientRuleData { maskType = MaskType.And, attr = 1u << 1, type = 1u << 2, critical = Luck(1f) },
				new ClientRuleData { maskType = MaskType.Or, attr = 1u << 3, type = 1u << 1, critical = Luck(0.25f) },
			};
			BattleRuleController rule = new BattleRuleController();

			rule.Set(unit, (int)ed.GetPlayerCharaData(3).luck, rules);
			Assert.Equal(1.1f, rule.GetDamage(), 4);
			Assert.Equal(1.75f, rule.GetCritical(), 4);
			rule.Set(unit, 15, rules);
			Assert.Equal(1.2f, rule.GetDamage(), 4);
			rule.Set(unit, 20, rules);
			Assert.Equal(1.3f, rule.GetDamage(), 4);
			rule.Set(ed.GetUnit(1002), 20, rules);	// attribute 2, type 2: only the attribute-2 rule
			Assert.Equal(1.5f, rule.GetDamage(), 4);
			Assert.Equal(1f, rule.GetCritical(), 4);
		}

		[Fact]
		public void TwoCopiesOfOneUnitInTheLeagueTeamBreakTheNameRule()
		{
			BootToHome();
			Name2Reguration rule = new Name2Reguration("league_rule_name2");
			Assert.False(rule.IsViolate());	// the league team starts as the mission team: 1..5

			ed.SetLeagueTeamLocation(6, 6);	// chara 6 is a second unit 1004 beside chara 4
			Assert.True(rule.IsViolate());

			// The season being played has this rule: the league top holds the battle button with the rule's caution,
			// switched off: a tap on it starts no matching. The top shows neither the record header's tabs nor the team
			// page's violate marks.
			Click("HomeListItemLeague.OnClickLeague");
			Assert.True(RunUntil(() => EngineHost.FindActive<LeagueConfirmButton>() != null, 600), "no league top");
			EngineHost.Frames(5);
			Assert.True(EngineHost.FindActive<LeagueConfirmButton>().cautionButton.activeInHierarchy);
			Assert.False(EngineHost.FindActive<LeagueConfirmButton>().buttonCollider.enabled);
			Click("LeagueConfirmButton.OnClickLeagueConfirm");
			EngineHost.Frames(30);
			Assert.Equal(TransitMode.League_Top, EngineHost.FindActive<LeaguePageManager>().transitMode);
			Assert.DoesNotContain("recordMatchingTab", Screen());
			Assert.DoesNotContain("violateAnimation", Screen());

			ed.SetLeagueTeamLocation(2, 6);
			Assert.False(rule.IsViolate());
		}
	}
}
