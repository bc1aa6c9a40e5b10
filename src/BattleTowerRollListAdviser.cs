/*
 * Runs an endless roll list for the three teams. Update reads the panel's clipOffset in item
 * widths to find the centered team. When that team has changed, it writes btm.currentTeamNo, calls
 * ChangeTeam and relabels the items so the three slots wrap. Initialize must run first to set
 * initFlag. ResetAllItems lays the children out around the current team, and FixAllItems hides all
 * but the centered one.
 */
using UnityEngine;

public class BattleTowerRollListAdviser : RollListAdviser {
	public float rate = 0;
	[System.NonSerialized] public BattleTowerManager btm;
	public float defaultWidth { get; set; }

	public override void Awake () {
		base.Awake();
	}

	public override void Start () {
		base.Start();
		defaultWidth = scrollView.localPosition.x;

		// For example, an itemSize of 300 gives a rate of 0.01.
		rate = 3f / itemSize;
		max = contents.childCount;
	}

	public override void Initialize (int _setIndex = 0) {
		max = contents.childCount;
		ResetAllItems();

		initFlag = true;
	}

	public void Update () {
		if (!initFlag) {
			return;
		}
		UpdateCurrentTeamNo();
	}

	private void UpdateCurrentTeamNo (bool isReset = false) {
		int teamNum = 3;
		// The offset is in item widths, rounded to one decimal. For example, -450 / 300 gives
		// -1.5.
		double scrollOffset = System.Math.Round(panel.clipOffset.x / itemSize, 1);

		// The offset is pushed away from zero by one, truncated and snapped down to a multiple of
		// 3. For example, 4.2 becomes 5, then 5 / 3 * 3 = 3.
		double baseOffset = (int)(scrollOffset + ((scrollOffset < 0d) ? -1 : 1)) / teamNum * teamNum;
		double teamOffset = btm.currentTeamNo - 1;
		if (scrollOffset < 0) {
			// Negative offsets count the team from the left. For example, team 2 gives -((3 - 1) %
			// 3) = -2.
			teamOffset = -((teamNum - teamOffset) % teamNum);
		}
		// True once the view sits at least one item width from where the current team is expected.
		bool isFirstFlag = (System.Math.Abs(scrollOffset - (baseOffset + teamOffset)) >= 1d); // trueなら無限スクロール補正が必要な状態

		// The truncated offset modulo 3, made non-negative. For example, -1.5 gives -1 and then 2.
		int listPos = (int)scrollOffset % teamNum;
		if (listPos < 0) {
			listPos = (listPos + teamNum); // 0 から 2 までしかない
		}
		bool isSecondFlag = ((btm.currentTeamNo - 1) != listPos);
		// With isReset set, the update is forced even when nothing has moved.
		if ((isFirstFlag && isSecondFlag) || isReset) {
			int newTeamIndex = listPos + 1;
			btm.currentTeamNo = (uint)newTeamIndex;
			btm.ChangeTeam((uint)newTeamIndex);

			var listItems = btm.battleTowerListItems; // Teamアイコン
			if (listItems.Count > 0) {
				int slotIndex = (int)scrollOffset % listItems.Count;
				if (slotIndex < 0) { slotIndex += (listItems.Count); }
				for (int i = 0; i < listItems.Count; i++) {
					// Each item gets a team index from its distance to the slot. The last slot is
					// shifted to the left side. For example, with listPos 1 and slotIndex 1, item
					// 0 gets index 2, which becomes (1 + 2 + 3 - 3) % 3 = 0.
					int index = (listItems[i].itemIndex - slotIndex) % listItems.Count;
					if (index < 0) { index += listItems.Count; }
					int addValue = (index < (listItems.Count - 1))? 0 : listItems.Count;
					int newIndex = (listPos + index + teamNum - addValue) % teamNum;
					listItems[i].SetItem(newIndex);
				}
			}
		}
	}

	public int GetTeamIndex () {
		UpdateCurrentTeamNo();
		int index = (int)btm.currentTeamNo - 1;

		return index;
	}

	public override void SetCenterChild (int _setIndex = 0) {
		if (contents.childCount < 1) {
			return;
		}
		int index = _setIndex % contents.childCount;
		// The index wraps both ways. For example, -1 with three children gives 2.
		if (index < 0) { index += (contents.childCount); }
		centerOnChild.CenterOn(contents.GetChild(index));
	}

	public int GetCenterItemIndex () {
		double scrollOffset;
		scrollOffset = System.Math.Round(panel.clipOffset.x / itemSize, 1);
		// Same wrap as listPos, but taken modulo the child count.
		int index = ((int)scrollOffset % contents.childCount);
		if (index < 0) { index += (contents.childCount); }

		return index;
	}

	public void ResetAllItems () {
		var listNum = max;
		var teamIndex = (int)(btm.currentTeamNo - 1);
		Vector3 posTrans = panel.transform.localPosition;
		Vector2 posPanel = panel.clipOffset;
		// The clip offset and the panel position move in opposite directions. For example, team 3
		// with itemSize 300 gives clipOffset.x 600 and localPosition.x -600.
		posPanel.x = (teamIndex * itemSize);
		posTrans.x = -posPanel.x;

		panel.clipOffset = posPanel;
		panel.transform.localPosition = posTrans;

		int currentIndex = teamIndex % listNum;
		for (int i = 0; i < listNum; ++i) {
			var obj = contents.GetChild(i);
			if (!obj.gameObject.activeSelf) {
				obj.gameObject.SetActive(true);
			}

			int index = (i - currentIndex) % listNum;
			if (index < 0) { index += listNum; }

			posTrans = obj.localPosition;
			int addValue = (index < listNum - 1)? 0 : listNum;
			// The current child is centered and the next one sits to its right. The last one moves
			// one slot to the left. For example, with currentIndex 2: child 2 is at 600, child 0
			// at 900 and child 1 at 300.
			posTrans.x = posPanel.x + (index - addValue) * itemSize;
			obj.localPosition = posTrans;
		}
		// The forced update keeps the labels and the manager's team in step with the new layout.
		UpdateCurrentTeamNo(true);
	}

	public void FixAllItems (bool isFix) {
		int index = GetCenterItemIndex();
		for (int i = 0; i < max; i++) {
			// btm's item list is indexed up to max, which is the child count, so it needs at least
			// that many items.
			BattleTowerListItem listItem = btm.battleTowerListItems[i];
			if (listItem.root != null) {
				listItem.root.gameObject.SetActive(!isFix || (listItem.itemIndex == index));
			}
		}

		if (isFix && scrollViewScript) {
			// Zeroing the momentum stops a frozen list from drifting on.
			scrollViewScript.currentMomentum = Vector3.zero;
		}
	}
}
