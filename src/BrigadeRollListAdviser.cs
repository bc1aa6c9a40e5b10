using System;
using UnityEngine;

/// <summary>
/// Drives the looping team carousel. It keeps a small set of cards and re-binds them to teams as
/// the scroll offset changes.
/// </summary>
public class BrigadeRollListAdviser : RollListAdviser
{
	public float rate;

	[NonSerialized]
	public ManagerPageBase mpb;

	private bool isResetAll;

	public float defaultWidth { get; set; }

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		defaultWidth = scrollView.localPosition.x;
		// rate is set to 3 divided by itemSize.
		rate = 3f / itemSize;
		max = contents.childCount;
	}

	public override void Initialize(int _setIndex = 0)
	{
		max = contents.childCount;
		isResetAll = false;
		initFlag = true;
	}

	/// <summary>
	/// Each frame after Initialize, the first pass puts everything back on the current team, then
	/// the selected team is kept in step with the scroll.
	/// </summary>
	public void Update()
	{
		if (initFlag)
		{
			if (!isResetAll)
			{
				ResetAllItems();
			}
			UpdateCurrentTeamNo();
		}
	}

	private void UpdateCurrentTeamNo(bool isReset = false)
	{
		if (ed.userInfo.towerTeams.Count == 0)
		{
			return;
		}
		int count = ed.userInfo.towerTeams.Count;
		Vector2 clipOffset = panel.clipOffset;
		// The scroll offset is measured in cards and rounded to one decimal place.
		double num = Math.Round(clipOffset.x / itemSize, 1);
		// baseOffset is the whole number of laps the scroll has made. For example, with 4 teams
		// and num 5.2, (int)6.2/4*4 gives 4.
		double baseOffset = (int)(num + ((!(num < 0.0)) ? 1 : (-1))) / count * count;
		double teamOffset = ed.currentTowerTeamNo - 1;
		if (num < 0.0)
		{
			teamOffset = 0.0 - (count - teamOffset) % count;
		}
		// The selection only changes once the scroll is at least one full card away from where the
		// current team sits.
		bool isMoved = Math.Abs(num - (baseOffset + teamOffset)) >= 1.0;
		// C# % can be negative, so it is shifted into the range 0 to count-1.
		int num3 = (int)num % count;
		if (num3 < 0)
		{
			num3 += count;
		}
		bool flag = ed.currentTowerTeamNo - 1 != num3;
		if ((isMoved && flag) || isReset)
		{
			int num4 = num3 + 1;
			if ((ulong)ed.currentTowerTeamNo != (ulong)num4)
			{
				// Marks the team-skill animation to replay whenever the selected team really
				// changes.
				ed.isMemberChangeConnectSkillAnimFlag = true;
			}
			ed.currentTowerTeamNo = (uint)num4;
			BrigadeListItem[] array = mpb.towerPageManager.brigadeListItems.ToArray();
			if (array.Length > 0)
			{
				int num5 = (int)num % array.Length;
				if (num5 < 0)
				{
					num5 += array.Length;
				}
				for (int i = 0; i < array.Length; i++)
				{
					int num6 = (array[i].itemIndex - num5) % array.Length;
					if (num6 < 0)
					{
						num6 += array.Length;
					}
					// The card with the highest relative slot wraps around to sit one team before
					// the centre, so there is a card on the left.
					int num7 = (num6 >= array.Length - 1) ? array.Length : 0;
					int _teamIndex = (num3 + num6 + count - num7) % count;
					array[i].SetItem(_teamIndex);
				}
			}
		}
	}

	public int GetTeamIndex()
	{
		UpdateCurrentTeamNo();
		int result = (int)ed.currentTowerTeamNo - 1;
		return result;
	}

	/// <summary>
	/// The index wraps both ways. With 5 cards, -1 goes to card 4.
	/// </summary>
	public override void SetCenterChild(int _setIndex = 0)
	{
		if (contents.childCount >= 1)
		{
			int num = _setIndex % contents.childCount;
			if (num < 0)
			{
				num += contents.childCount;
			}
			centerOnChild.CenterOn(contents.GetChild(num));
		}
	}

	/// <summary>
	/// Snaps the cards to the current scroll: binds each card to a team, places it, and centres the
	/// card for that team.
	/// </summary>
	public void SetCenterTeam(int _setTeamIndex = 0)
	{
		int count = ed.userInfo.towerTeams.Count;
		Vector2 clipOffset = panel.clipOffset;
		double num = Math.Round(clipOffset.x / itemSize, 1);
		// Throws DivideByZeroException when there are no teams, because this method does not check
		// the team count.
		int num2 = (int)num % count;
		if (num2 < 0)
		{
			num2 += count;
		}
		int num3 = num2 + 1;
		ed.currentTowerTeamNo = (uint)num3;
		BrigadeListItem[] array = mpb.towerPageManager.brigadeListItems.ToArray();
		if (array.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < array.Length; i++)
		{
			int num4 = (array[i].itemIndex - num2) % array.Length;
			if (num4 < 0)
			{
				num4 += array.Length;
			}
			int num5 = (num4 >= array.Length - 1) ? array.Length : 0;
			int num6 = (num2 + num4 + count - num5) % count;
			Vector3 localPosition = array[i].transform.localPosition;
			int num7 = (num6 - num2) % count;
			// The offset is folded to the nearest side so a card never ends up a whole lap away
			// from the centre.
			if (num7 >= count - 1)
			{
				num7 -= count;
			}
			else if (num7 <= (count - 1) * -1)
			{
				num7 += count;
			}
			localPosition.x = (num2 + num7) * itemSize;
			array[i].transform.localPosition = localPosition;
			array[i].SetItem(num6);
			if (!array[i].transform.gameObject.activeSelf)
			{
				array[i].transform.gameObject.SetActive(value: true);
			}
		}
		// Centres on the card whose team matches the wrapped offset, if there is one.
		BrigadeListItem brigadeListItem = Array.Find(array, (BrigadeListItem data) => data.teamIndex == num2);
		if (brigadeListItem != null)
		{
			centerOnChild.CenterOn(brigadeListItem.transform);
		}
	}

	public int GetCenterItemIndex()
	{
		Vector2 clipOffset = panel.clipOffset;
		double num = Math.Round(clipOffset.x / itemSize, 1);
		int num2 = (int)num % contents.childCount;
		if (num2 < 0)
		{
			num2 += contents.childCount;
		}
		return num2;
	}

	/// <summary>
	/// Moves the scroll panel so the current team sits at the clip offset. The panel moves opposite
	/// to the clip so the view stays where it is.
	/// </summary>
	public void ResetAllItems()
	{
		int num = (int)ed.currentTowerTeamNo - 1;
		Vector3 localPosition = panel.transform.localPosition;
		Vector2 clipOffset = panel.clipOffset;
		clipOffset.x = (float)num * itemSize;
		localPosition.x = 0f - clipOffset.x;
		panel.clipOffset = clipOffset;
		panel.transform.localPosition = localPosition;
		int num2 = num % max;
		SetCenterTeam(num);
		isResetAll = true;
	}
}
