using System;
using System.Collections.Generic;

public partial class ExternalData : SingleObject<ExternalData>
{
	public enum MissionPlayMode
	{
		Solo,
		MultiHost,
		MultiGuest,
		Tower,
		PvP,
		League,
		FriendBattle,
	}

	public enum FriendListType
	{
		List,
		Request,
		Accept,
		MailBox,
		FriendSelect,
		ResultFriendRequest,
		LeagueRecordMatching,
		LeagueFriendBattleMatcing,
	}

	public enum TabItemTypeLocation
	{
		Parameter,
		BadySkill,
		FieldSkill,
	}

	public enum TabItemTypePvPLocation
	{
		Parameter,
		FieldSkill,
	}

	public enum LeagueBattleKind
	{
		Normal,
		FriendBattle,
	}

	public enum LeagueRankingType
	{
		WorldTotal,
		WorldPastLog,
	}

	public enum LeagueRankingPlateType
	{
		League,
		Title,
	}

	public enum AchievementPopupState
	{
		closed,
		opened,
	}

	public enum PresentIconType
	{
		Normal,
		Black_Frame,
	}

	public enum PaymentItemType
	{
		DropComplete,
		GashaAdditionEvent,
		Purchase_Bonus,
		PvP_FloorUp,
		TowerComepleteClear,
	}

	public enum BirthdayCondition
	{
		None,
		UnderTwenty,
		OverTwenty,
	}

	public enum TowerResultType
	{
		None,
		Clear,
	}

	public enum ArenaDeckType
	{
		Location,
		Ohter,
	}

	public class AchievementProgress
	{
	}

	public class SubMissionAchievementInfo
	{
	}

	public class LimitedMissionInfo
	{
	}

	public class MissionResultData
	{
	}

	public class TokkouInfoWithDate
	{
	}

	public partial class LeagueRecordMatchingInfo
	{
		public enum Result
		{
			Win,
			Lose,
			Draw,
		}

		void Initialize()
		{
			charas = new Net.CharaData[0];
			playerName = string.Empty;
		}
	}
}
