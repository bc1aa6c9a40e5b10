/*
 * Drives the looping horizontal roll list of tower team cards, in which the card objects are
 * reused for more teams than there are cards. The scroll position is clipOffset.x divided by
 * itemSize, rounded to one decimal and reduced modulo the team count, which gives the centred
 * team. Each card's itemIndex relative to the centre then decides which team it shows. Initialize
 * arms Update: the first pass calls ResetAllItems to scroll to currentTowerTeamNo and lay out the
 * cards, and later frames call UpdateCurrentTeamNo to follow the user's scrolling. mpb must be
 * assigned before Update runs.
 */
using System;
using UnityEngine;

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
		// For example, an itemSize of 600 gives a rate of 0.005.
		rate = 3f / itemSize;
		max = contents.childCount;
	}

	public override void Initialize(int _setIndex = 0)
	{
		max = contents.childCount;
		isResetAll = false;
		// Clearing isResetAll makes the next Update reposition every card once.
		initFlag = true;
	}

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
			// With no teams it returns early, before any modulo by the team count.
			return;
		}
		int count = ed.userInfo.towerTeams.Count;
		Vector2 clipOffset = panel.clipOffset;
		// For example, an itemSize of 600 and a clipOffset.x of 1260 give 2.1.
		double scrollOffset = Math.Round(clipOffset.x / itemSize, 1);
		// baseOffset is the whole number of laps the scroll has made. For example, with 4 teams
		// and scrollOffset 5.2, (int)6.2/4*4 gives 4.
		double baseOffset = (int)(scrollOffset + ((!(scrollOffset < 0.0)) ? 1 : (-1))) / count * count;
		double teamOffset = ed.currentTowerTeamNo - 1;
		if (scrollOffset < 0.0)
		{
			// When the offset is negative, the current team becomes its negative equivalent; with
			// 4 teams and team 2 (offset 1), this gives -(3 % 4) = -3.
			teamOffset = 0.0 - (count - teamOffset) % count;
		}
		// With 4 teams, a scrollOffset of 5.2 and current team 2, the expected position is 4 + 1 =
		// 5; the difference is 0.2, so the list has not moved.
		bool isMoved = Math.Abs(scrollOffset - (baseOffset + teamOffset)) >= 1.0;
		// The cast truncates, and a negative remainder is shifted into range; for example, -1.3
		// gives -1 % 4 = -1, which becomes 3.
		int centerTeamIndex = (int)scrollOffset % count;
		if (centerTeamIndex < 0)
		{
			centerTeamIndex += count;
		}
		bool isTeamChanged = ed.currentTowerTeamNo - 1 != centerTeamIndex;
		// Cards are refreshed only after a whole-item move onto a different team, unless isReset
		// forces it.
		if ((isMoved && isTeamChanged) || isReset)
		{
			int teamNo = centerTeamIndex + 1;
			if ((ulong)ed.currentTowerTeamNo != (ulong)teamNo)
			{
				// The animation flag is set only when the stored team number actually changes.
				ed.isMemberChangeConnectSkillAnimFlag = true;
			}
			ed.currentTowerTeamNo = (uint)teamNo;
			BrigadeListItem[] items = mpb.towerPageManager.brigadeListItems.ToArray();
			if (items.Length > 0)
			{
				int centerSlot = (int)scrollOffset % items.Length;
				if (centerSlot < 0)
				{
					centerSlot += items.Length;
				}
				for (int i = 0; i < items.Length; i++)
				{
					// relativeSlot is how far after the centre card this card sits. The last card
					// gets wrapShift and shows the team before the centre. With 3 cards, 5 teams
					// and centre team 2, relative slots 0, 1 and 2 show teams 2, 3 and (2 + 2 + 5
					// - 3) % 5 = 1. Adding count keeps the sum non-negative.
					int relativeSlot = (items[i].itemIndex - centerSlot) % items.Length;
					if (relativeSlot < 0)
					{
						relativeSlot += items.Length;
					}
					int wrapShift = (relativeSlot >= items.Length - 1) ? items.Length : 0;
					int _teamIndex = (centerTeamIndex + relativeSlot + count - wrapShift) % count;
					items[i].SetItem(_teamIndex);
				}
			}
		}
	}

	public int GetTeamIndex()
	{
		// It refreshes from the scroll position first, then returns the zero-based index.
		UpdateCurrentTeamNo();
		return (int)ed.currentTowerTeamNo - 1;
	}

	public override void SetCenterChild(int _setIndex = 0)
	{
		if (contents.childCount >= 1)
		{
			// The index wraps into the child range, so -1 with three children centres child 2.
			// With no children, nothing happens.
			int childIndex = _setIndex % contents.childCount;
			if (childIndex < 0)
			{
				childIndex += contents.childCount;
			}
			centerOnChild.CenterOn(contents.GetChild(childIndex));
		}
	}

	public void SetCenterTeam(int _setTeamIndex = 0)
	{
		// The centre team comes from the panel's current clipOffset, so the clip offset must be
		// set first, as ResetAllItems does. count must be nonzero, because integer % by zero
		// throws.
		int count = ed.userInfo.towerTeams.Count;
		Vector2 clipOffset = panel.clipOffset;
		double scrollOffset = Math.Round(clipOffset.x / itemSize, 1);
		int centerTeamIndex = (int)scrollOffset % count;
		if (centerTeamIndex < 0)
		{
			centerTeamIndex += count;
		}
		ed.currentTowerTeamNo = (uint)(centerTeamIndex + 1);
		BrigadeListItem[] items = mpb.towerPageManager.brigadeListItems.ToArray();
		if (items.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < items.Length; i++)
		{
			int relativeSlot = (items[i].itemIndex - centerTeamIndex) % items.Length;
			if (relativeSlot < 0)
			{
				relativeSlot += items.Length;
			}
			int wrapShift = (relativeSlot >= items.Length - 1) ? items.Length : 0;
			int teamIndex = (centerTeamIndex + relativeSlot + count - wrapShift) % count;
			Vector3 localPosition = items[i].transform.localPosition;
			// teamOffset is the signed distance from the centre team, chosen so that the card sits
			// on the nearer side. With 5 teams, centre 0 and team 4, the offset of 4 becomes -1,
			// so the card is placed at -itemSize.
			int teamOffset = (teamIndex - centerTeamIndex) % count;
			if (teamOffset >= count - 1)
			{
				teamOffset -= count;
			}
			else if (teamOffset <= (count - 1) * -1)
			{
				teamOffset += count;
			}
			localPosition.x = (centerTeamIndex + teamOffset) * itemSize;
			items[i].transform.localPosition = localPosition;
			items[i].SetItem(teamIndex);
			if (!items[i].transform.gameObject.activeSelf)
			{
				items[i].transform.gameObject.SetActive(value: true);
			}
		}
		// It centres on whichever card now shows the centre team, if there is one.
		BrigadeListItem brigadeListItem = Array.Find(items, (BrigadeListItem data) => data.teamIndex == centerTeamIndex);
		if (brigadeListItem != null)
		{
			centerOnChild.CenterOn(brigadeListItem.transform);
		}
	}

	public int GetCenterItemIndex()
	{
		Vector2 clipOffset = panel.clipOffset;
		double scrollOffset = Math.Round(clipOffset.x / itemSize, 1);
		// The result is a child index, not a team index; a childCount of zero would throw.
		int itemIndex = (int)scrollOffset % contents.childCount;
		if (itemIndex < 0)
		{
			itemIndex += contents.childCount;
		}
		return itemIndex;
	}

	public void ResetAllItems()
	{
		int teamIndex = (int)ed.currentTowerTeamNo - 1;
		Vector3 localPosition = panel.transform.localPosition;
		Vector2 clipOffset = panel.clipOffset;
		// The clip offset and the panel position move in opposite directions by the same amount.
		// For team 3 and an itemSize of 600, the clip x is 1200 and the panel x is -1200, so
		// SetCenterTeam then reads 1200 / 600 = 2 as the centre.
		clipOffset.x = teamIndex * itemSize;
		localPosition.x = 0f - clipOffset.x;
		panel.clipOffset = clipOffset;
		panel.transform.localPosition = localPosition;
		int wrappedIndex = teamIndex % max;
		SetCenterTeam(teamIndex);
		isResetAll = true;
	}
}
