using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementsDescriptionRewards
{
	[Serializable]
	public class ReceiveRewards
	{
	}
}
