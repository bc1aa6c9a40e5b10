using System;
using System.Collections.Generic;

// An arena (PvP) season of the master data.
[Serializable]
public class ArenaData
{
	public int PvPId;
	public string nameLangId = string.Empty;
	public uint missionId;
	public string tipsLangId = string.Empty;
	public int arenaHp;
}
