using System;
using UnityEngine;

public partial class LeaguePageManager
{
	// The league team page: while the members are being moved, a mask covers the rest of the page.
	[Serializable]
	public class DataPageLeagueBrigadeTeam
	{
		public GameObject changePositionMask;

		public void SetChangePositionMask(bool _isOn)
		{
			changePositionMask.SetActive(_isOn);
		}
	}
}
