using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the league's list pages that refill themselves when the scene's transit mode changes.
/// </summary>
public class PageLeagueScrollBase : PageBase
{
	public PageLeagueScrollBase(ManagerPageBase mpb, Transform root) : base(mpb, root)
	{
	}

	private bool isSetPage;

	// The first time the page opens it is filled.
	public override void Start()
	{
		base.Start();
		if (!isSetPage)
		{
			ResetPage();
		}
	}

	// Fills the page from the data that is loaded.
	protected virtual void SetPage()
	{
	}

	// Back within the page's own modes (another list of the page, as the plates of a league's titles): the page is
	// filled again from the data now loaded.
	protected void ReopenPage()
	{
		SetPage();
	}

	// The page is filled anew.
	protected void ResetPage()
	{
		isSetPage = true;
		SetPage();
	}
}
