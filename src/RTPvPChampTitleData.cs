using System;
using System.Collections.Generic;
using UnityEngine;

// A league title (rank of the evaluation ladder): the league it belongs to, the title points it
// takes, the frame it gives and its reward.
[Serializable]
public class RTPvPChampTitleData
{
	public uint titleId;
	public uint leagueId;
	public uint titlePoint;
	public string nameLangId = string.Empty;
	public uint frameId;
	public RTPvPChampReward reward = new RTPvPChampReward();
}
