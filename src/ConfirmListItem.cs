/*
 * Shows one tower team in the confirmation list. SetItem takes the BrigadeTeam at a team index
 * from the page manager, sets the team name and total HP labels, and fills six ConfirmListItemUnit
 * slots from that team's character data. A slot is rebuilt only when it has no icon yet, has no
 * data, or shows a different chara_no, so members that have not changed keep their existing icons.
 * mpb must be assigned before SetItem.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfirmListItem : LanguageUtil
{
	public UILabel teamNo;

	public UILabel teamTotalHp;

	public float itemHeight;

	public ConfirmListItemUnit[] itemUnits;

	[NonSerialized]
	public ManagerPageBase mpb;

	[NonSerialized]
	public int teamIndex;

	public ConfirmListItem()
	{
		itemUnits = new ConfirmListItemUnit[6];
	}

	public void SetItem(int _teamIndex)
	{
		base.gameObject.name = _teamIndex.ToString();
		teamIndex = _teamIndex;
		BrigadeTeam brigadeTeam = mpb.towerPageManager.brigadeTeams[_teamIndex];
		SetTeamUnits(brigadeTeam.teamNo, GetCharaDatas(brigadeTeam), brigadeTeam.isChangePosition);
	}

	private List<CharaData> GetCharaDatas(BrigadeTeam brigadeTeam)
	{
		return ed.GetTowerTeamCharaDatas((uint)brigadeTeam.teamNo);
	}

	private void SetTeamUnits(int _teamNo, List<CharaData> _charaDatas, bool _isChangePosition = false)
	{
		teamNo.text = ed.GetTowerTeamName(_teamNo);
		teamTotalHp.text = ed.GetTowerTeamHP((uint)_teamNo).ToString();
		for (int i = 0; i < 6; i++)
		{
			CharaData charaData = null;
			ConfirmListItemUnit confirmListItemUnit = itemUnits[i];
			// A short or null list throws here, and the catch leaves the data null, so the slot is
			// rebuilt as empty.
			try
			{
				charaData = _charaDatas[i];
			}
			catch (Exception)
			{
			}
			if (!(confirmListItemUnit.unitIconBase != null) || charaData == null || confirmListItemUnit.unitIconBase.charaNo != charaData.chara_no)
			{
				confirmListItemUnit.SetState(i, charaData, _isChangePosition, ed);
			}
		}
	}
}
