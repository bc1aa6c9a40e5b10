using System;
using System.Collections.Generic;

// A mission a unit drops in (missiondata/unitdropmissionlist.json).
[Serializable]
public class UnitDropMissionIdData
{
	public uint unitId;
	public uint missionId;
}
