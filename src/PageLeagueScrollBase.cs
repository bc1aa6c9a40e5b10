using System;
using System.Collections.Generic;
using UnityEngine;

public class PageLeagueScrollBase : PageBase
{
	public PageLeagueScrollBase(ManagerPageBase mpb, Transform root) : base(mpb, root)
	{
	}

	protected virtual void SetPage()
	{
	}
}
