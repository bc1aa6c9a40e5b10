using System;
using System.Collections.Generic;
using UnityEngine;

// The reward icons shown on an achievement description page.
public class AchievementsDescriptionRewards : MonoBehaviour
{
	[Serializable]
	public class ReceiveRewards
	{
		public uint type;
		public uint id;
		public uint num;
	}
}
