/*
 * Declares enums nested in the ExternalData singleton for PvP tabs, league battles and rankings,
 * achievement popups, present icons, payment items and arena decks, plus a result kind for league
 * record matching.
 */
using System;
using System.Collections.Generic;

public partial class ExternalData : SingleObject<ExternalData>
{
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

	public enum ArenaDeckType
	{
		Location,
		Ohter,
	}

	public partial class LeagueRecordMatchingInfo
	{
		public enum Result
		{
			Win,
			Lose,
			Draw,
		}

		/// <summary>
		/// Sets the record to an empty character array and an empty name, not null.
		/// </summary>
		void Initialize()
		{
			charas = new Net.CharaData[0];
			playerName = string.Empty;
		}
	}
}
