/*
 * Shows one tower team as a card in the scrolling brigade list. SetItem looks up the BrigadeTeam
 * at a team index from the page manager, fetches that team's character data, and fills the name
 * label, the total HP label and six BrigadeListItemUnit slots. A slot shows a tokkou icon only
 * when the card holds the current tower team and the slot's unit passes IsTokkouChara. For the
 * current team, the units in slots 0, 2 and 4 are checked against each other for connect-skill
 * matches, and then the connect-skill and switch animations start. mpb is never set here and must
 * be assigned before SetItem or any button handler runs.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrigadeListItem : LanguageUtil
{
	public UILabel teamNo;

	public UILabel teamTotalHp;

	public BrigadeListItemUnit[] itemUnits;

	public UIGrid unitGrid;

	[NonSerialized]
	public ManagerPageBase mpb;

	/// <summary>
	/// Position of this card among the roll list's children; BrigadeRollListAdviser compares it
	/// with the centre to decide which team the card shows.
	/// </summary>
	[NonSerialized]
	public int itemIndex;

	/// <summary>
	/// Zero-based index of the team shown; the team number used for lookups is teamIndex + 1.
	/// </summary>
	[NonSerialized]
	public int teamIndex;

	public BrigadeListItem()
	{
		// SetTeamUnits indexes slots 0 to 5, so this array needs at least six entries.
		itemUnits = new BrigadeListItemUnit[6];
	}

	public void SetItem(int _teamIndex)
	{
		// The object is renamed to the team index, for example "2" for the third team.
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
		teamNo.text = ed.GetTowerTeamName(_teamNo) + ed.GetLanguageData("comnon_name_464") + 3;
		teamTotalHp.text = ed.GetTowerTeamHP((uint)_teamNo).ToString();
		for (int i = 0; i < 6; i++)
		{
			CharaData _charaData = null;
			// A list shorter than six, or a null list, throws here; the catch leaves the slot's
			// data null, and SetState then ejects that slot.
			try
			{
				_charaData = _charaDatas[i];
			}
			catch (Exception)
			{
			}
			itemUnits[i].SetState(i, _charaData, _isChangePosition, _teamNo);
			// The tokkou mark needs all three conditions: this card is the current team, the slot
			// holds a unit, and IsTokkouChara accepts the unit's id.
			if ((ulong)ed.currentTowerTeamNo != (ulong)_teamNo || itemUnits[i].unit == null || !ed.IsTokkouChara((int)itemUnits[i].unit.id))
			{
				itemUnits[i].unitIconBase.SetTokkouIcon(_isTokkou: false);
			}
			else
			{
				itemUnits[i].unitIconBase.SetTokkouIcon(_isTokkou: true);
			}
		}
		SetActiveAnchor();
		SetUnitGrid();
		// Cards for other teams stop here, so connect-skill marks and animations apply only to the
		// current team's card.
		if ((ulong)mpb.ed.currentTowerTeamNo != (ulong)_teamNo)
		{
			return;
		}
		List<Unit> units = new List<Unit>();
		for (int j = 0; j < itemUnits.Length; j++)
		{
			if (itemUnits[j].unit != null && itemUnits[j].unit.id != 0)
			{
				// Only slots 0, 2 and 4 that hold a unit with a nonzero id are collected; every
				// other slot is skipped by continue.
				switch (j)
				{
				default:
					if (j != 4)
					{
						continue;
					}
					break;
				case 0:
				case 2:
					break;
				}
				units.Add(itemUnits[j].unit);
			}
		}
		// A count of three means slots 0, 2 and 4 were all collected in order, so units[k] belongs
		// to slot k * 2; for example, units[1] is slot 2.
		if (units.Count == 3)
		{
			for (int k = 0; k < 3; k++)
			{
				List<Unit> otherUnits = new List<Unit>();
				for (int l = 0; l < 3; l++)
				{
					if (k != l)
					{
						otherUnits.Add(units[l]);
					}
				}
				// The icon is marked if any nonzero skill matches the other two units. A
				// non-matching skill clears the mark, but after a match isSkillFound stops later
				// skills from clearing it. A unit with no nonzero skills leaves its icon
				// unchanged.
				bool isSkillFound = false;
				for (int m = 0; m < units[k].connectSkills.Length; m++)
				{
					if (units[k].connectSkills[m] != 0 && !isSkillFound)
					{
						if (ed.ConnectSkillMatch(units[k].connectSkills[m], otherUnits.ToArray()).Length > 0)
						{
							if (!(itemUnits[k * 2].unitIconBase == null))
							{
								itemUnits[k * 2].unitIconBase.SetCSkillIcon();
								isSkillFound = true;
							}
						}
						else if (!(itemUnits[k * 2].unitIconBase == null))
						{
							itemUnits[k * 2].unitIconBase.SetCSkillIcon(_isSkill: false);
						}
					}
				}
			}
		}
		cm.PlayConnectSkillAnimSRoadTeam();
		StartSwitchingAnimation();
		units.Clear();
	}

	private void StartSwitchingAnimation()
	{
		// Every slot must have a non-null unitIconBase, because nothing here checks it.
		int count = itemUnits.Length;
		for (int i = 0; i < count; i++)
		{
			itemUnits[i].unitIconBase.StartSwitchAnimation();
		}
	}

	private void SetActiveAnchor()
	{
		switch ((TransitMode)ed.transitParam.to)
		{
		case TransitMode.Tower_BrigadeTeamTop:
		case TransitMode.Tower_ChangeTeamPosition:
		case TransitMode.Tower_ConfirmTeam:
		case TransitMode.Tower_SelectTeam:
			break;
		}
	}

	private void SetUnitGrid()
	{
		unitGrid.cellWidth = 0f;
		unitGrid.enabled = true;
		Vector3 localPosition = new Vector3(-38f, -31f);
		unitGrid.transform.localPosition = localPosition;
	}

	/// <summary>
	/// SetCenterChild wraps the index, so pressing left on child 0 of three children centres child
	/// 2.
	/// </summary>
	public void OnClickTeamLeftButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		int centerItemIndex = mpb.towerPageManager.dataPageTowerBrigadeTeam.rollListAdviser.GetCenterItemIndex();
		mpb.towerPageManager.dataPageTowerBrigadeTeam.rollListAdviser.SetCenterChild(centerItemIndex - 1);
	}

	public void OnClickTeamRightButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		int centerItemIndex = mpb.towerPageManager.dataPageTowerBrigadeTeam.rollListAdviser.GetCenterItemIndex();
		mpb.towerPageManager.dataPageTowerBrigadeTeam.rollListAdviser.SetCenterChild(centerItemIndex + 1);
	}

	public void OnClickConnectSkillButton()
	{
		// The team number is teamIndex + 1. Slots that were ejected add a null entry to units, so
		// the list always has six entries.
		List<CharaData> towerTeamCharaDatas = ed.GetTowerTeamCharaDatas((uint)(teamIndex + 1));
		List<Unit> units = new List<Unit>();
		foreach (BrigadeListItemUnit brigadeListItemUnit in itemUnits)
		{
			units.Add(brigadeListItemUnit.unit);
		}
		cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail, delegate(Action closeDialog)
		{
			closeDialog();
		}, units, CommonManager.TeamConnectSkillDetailType.TeamAll, towerTeamCharaDatas);
	}
}
