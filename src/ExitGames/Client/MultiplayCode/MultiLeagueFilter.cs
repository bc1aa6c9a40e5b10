// Picks the league rooms a searching player may join: the title range widens with each room he made in vain,
// and after enough rounds (or when forced on the second pass) the search settles for a CPU opponent.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.MultiplayCode
{
	public class MultiLeagueFilter
	{
		const int CpuAfterRooms = 3;
		const int RoomsPerSearch = 1000;

		public bool isInitialized;
		int titleIndex;
		int titleRange;

		public MultiLeagueFilter()
		{
			Initialize();
		}

		public void Initialize()
		{
			isInitialized = true;
			titleRange = 0;
		}

		public void SetFilter(ExternalData.LeagueTeam team, int createRoomCount, int timeoutCount, bool forceCPUBattle, out uint searchTitleId, out bool isSearch, out bool isMatchingCpu, out bool isMatchingFinished, out bool isCPUTimeOut)
		{
			searchTitleId = team.titleId;
			titleIndex = SingleObject<ExternalData>.instance.GetLeagueTitleIndex(team.titleId);
			titleRange = createRoomCount + timeoutCount;
			isSearch = !forceCPUBattle;
			isMatchingCpu = forceCPUBattle || createRoomCount >= CpuAfterRooms;
			isMatchingFinished = forceCPUBattle;
			isCPUTimeOut = timeoutCount == 0;
		}

		// The open rooms from start on (up to a thousand) of another player within the title range.
		public List<MultiplayManager.RoomInfoDataLeague> GetFilteredRoomList(Dictionary<string, RoomInfo> rooms, int start)
		{
			var list = new List<MultiplayManager.RoomInfoDataLeague>();
			string me = SingleObject<MultiplayManager>.instance.Client.UserId;
			int index = 0;
			foreach (RoomInfo room in rooms.Values)
			{
				if (index++ < start || list.Count >= RoomsPerSearch || !room.IsOpen || !room.IsVisible || MultiplayManager.GetRoomInfoValue(room.Name, "_u") == me)
				{
					continue;
				}
				uint titleId;
				int trendPoint;
				uint.TryParse(MultiplayManager.GetRoomInfoValue(room.Name, "_ti"), out titleId);
				int.TryParse(MultiplayManager.GetRoomInfoValue(room.Name, "_tp"), out trendPoint);
				if (Math.Abs(SingleObject<ExternalData>.instance.GetLeagueTitleIndex(titleId) - titleIndex) <= titleRange)
				{
					list.Add(new MultiplayManager.RoomInfoDataLeague { roomName = room.Name, titleId = titleId, trendPoint = trendPoint });
				}
			}
			return list;
		}
	}
}
