using System.Collections.Generic;

// The special rules a mission may carry (bits of its ruleFlag), and the icons the battle menu
// shows for them.
public static class MissionEnum
{
	public enum Rule
	{
		NoContinue,
		AttackUp,
		SpeedUp,
	}

	static bool Has(MissionInfo info, Rule rule)
	{
		return info != null && (info.ruleFlag & (1 << (int)rule)) != 0;
	}

	public static bool CheckRule(SelectMissionData mission, Rule rule)
	{
		return mission != null && Has(SingleObject<ExternalData>.instance.GetMissionInfo((uint)mission.mission_id), rule);
	}

	public static List<string> GetMissionRuleSpriteName(MissionInfo info)
	{
		List<string> names = new List<string>();
		foreach (Rule rule in System.Enum.GetValues(typeof(Rule)))
		{
			if (Has(info, rule))
				names.Add("mission_rule_" + rule.ToString().ToLowerInvariant());
		}
		return names;
	}
}
