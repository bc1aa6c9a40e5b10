/*
 * Drives team selection for the battle tower across three teams. Awake builds three teams and
 * three list items side by side. A phase machine (Off, On, Pause, End) shows or hides the UI and
 * freezes the roll list. SelectTeam supplies per-team HP, which decides which teams may be chosen,
 * and moves to On. The roll list adviser writes currentTeamNo and calls ChangeTeam while
 * scrolling, which fires changeCallback. The decide button moves to End, which reports the team
 * through endCallback and drops back to Off. The class also forwards window requests to
 * BattlePageManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTowerManager : MonoBehaviour {
	public List<BattleTowerTeam> battleTowerTeams = new List<BattleTowerTeam>();
	public BattleTowerRollListAdviser rollListAdviser;
	public BoxCollider rollListAdviserCollider;
	public Transform battleTowerListContents;
	public List<BattleTowerListItem> battleTowerListItems = new List<BattleTowerListItem>();
	public GameObject battleTowerListItemPrefab;

	public Transform hiddenTeamRoot;
	public Dictionary<int, Transform> teamRoots = new Dictionary<int, Transform>();

	public UIPanel bgPanel;
	public UIPanel frontPanel;

	private Phase phase;
	public bool isSelectingTeam {
		get {
			// End is passed through at once, because ChangePhase(End) ends by switching to Off.
			return (phase == Phase.On || phase == Phase.Pause || phase == Phase.End);
		}
	}

	/// <summary>
	/// Team numbers are 1-based (1 to 3); the index used for hps and the list is teamNo - 1.
	/// </summary>
	private uint _currentTeamNo = 1;
	public uint currentTeamNo {
		set { _currentTeamNo = value; }
		get { return _currentTeamNo; }
	}

	[System.Serializable]
	public class SetupButton {
		public GameObject root;
		public BoxCollider collider;
		public UITexture texture;
		public GameObject tweenTexture;
		public UISprite bg;
		/// <summary>
		/// This is filled by Setup. Calling Position before Setup would place the root at the zero
		/// vector.
		/// </summary>
		private Vector3 localPosition = Vector3.zero;
		public bool on {
			set {
				collider.enabled = value;
				texture.color = value ? Color.white : Color.gray;
				if (tweenTexture) {
					tweenTexture.SetActive(value);
				}
			}
		}

		public bool enabled {
			set { root.SetActive(value); }
		}

		public void Setup () {
			localPosition = root.transform.localPosition;
		}

		/// <summary>
		/// Centering zeroes only x. For example, a stored (120, -40, 0) becomes (0, -40, 0).
		/// </summary>
		public void Position (bool center) {
			var pos = localPosition;
			if (center) {
				pos.x = 0f;
			}
			root.transform.localPosition = pos;
		}

	}
	public SetupButton decideButton;
	public SetupButton withdrawalButton;


	public bool isAutoSelected {
		get { return _isAutoSelected; }
		set { _isAutoSelected = value; }
	}
	private bool _isAutoSelected;

	public bool isWithdrawal {
		get { return _isWithDrawal; }
		set { _isWithDrawal = value; }
	}
	private bool _isWithDrawal;

	private List<int> hps;
	private System.Action<uint> changeCallback;
	private System.Action<uint> endCallback;

	public bool isSelectableTeam (uint teamNo) {
		// Before SelectTeam has supplied HP, no team is selectable. For example, team 2 needs
		// hps.Count > 1 and hps[1] > 0.
		if (hps == null) {
			return false;
		}
		var index = (int)teamNo - 1;
		return (index < hps.Count && hps[index] > 0);
	}

	public bool isSelectTeam () {
		// Only team numbers 1 to 3 are checked.
		for (var i = 0; i < 3; i++) {
			var teamNo = (uint)(i + 1);
			if (isSelectableTeam(teamNo)) {
				return true;
			}
		}
		return false;
	}

	void Start () {
		rollListAdviser.btm = this;
		// Awake has already created the list items, so Initialize can count and place them. The
		// field phase starts at None, so the switch to Off below is not skipped by the equality
		// check.
		rollListAdviser.Initialize((int)currentTeamNo);

		ChangePhase(Phase.Off);
	}

	void Awake () {
		// The adviser's btm is set here as well, so it is in place before any of its own start-up
		// code reads it.
		rollListAdviser.btm = this;

		// List<BattleTowerTeam> の初期化
		var teamCount = 3;
		for (var i = 0; i < teamCount; i++) {
			battleTowerTeams.Add(new BattleTowerTeam(i));
		}

		// List<BattleTowerListItem> の初期化
		for (var i = 0; i < teamCount; i++) {
			var obj = Instantiate(battleTowerListItemPrefab) as GameObject;
			var root = obj.transform;
			root.parent = battleTowerListContents;
			root.localScale = Vector3.one;
			// Items sit side by side one itemSize apart: 0, itemSize, 2 × itemSize.
			root.localPosition = new Vector3(i * rollListAdviser.itemSize, 0f);
			var item = obj.GetComponent<BattleTowerListItem>();
			item.btm = this;
			item.itemIndex = i;
			battleTowerListItems.Add(item);
		}

		// Setup records each button's resting position, which DecidePosition later restores or
		// centers.
		if (decideButton != null) {
			decideButton.Setup();
		}
		if (withdrawalButton != null) {
			withdrawalButton.Setup();
		}
	}

	void Update () {
	}
		
	private enum Phase {
		None,
		Off,
		On,
		Pause,
		End
	}

	private void ChangePhase (Phase _phase) {
		// Re-entering the current phase is ignored, so its side effects run only once per change.
		if (phase == _phase) {
			return;
		}
		phase = _phase;
		switch (_phase) {
		case Phase.Off:
			EnableUI(false);
			EnableRollList(false);
			rollListAdviser.FixAllItems(true);
			break;

		case Phase.On:
			// ChangeTeam refreshes the decide button and centers the list before the UI is shown.
			ChangeTeam(currentTeamNo);
			EnableUI(true);
			EnableRollList(true);
			rollListAdviser.FixAllItems(false);
			break;

		case Phase.Pause:
			ChangeTeam(currentTeamNo);
			EnableSelectTeam(true);
			rollListAdviser.FixAllItems(false);
			break;

		case Phase.End:
			// Items are frozen before the callback. The recursive switch to Off then hides the UI,
			// since phase is End at that point and not Off.
			rollListAdviser.FixAllItems(true);
			if (endCallback != null) {
				endCallback(currentTeamNo);
			}
			ChangePhase(Phase.Off);
			break;
		}
	}

	/**
	 * _hps : 各部隊の現在HP（0なら選択不可能）
	 * _changeCallback : ロールリスト切り替え時
	 * _endCallback : 部隊選択完了時
	 */
	public void SelectTeam (List<int> _hps, System.Action<uint> _changeCallback = null, System.Action<uint> _endCallback = null) {
		// The list reference is kept, so later changes to the caller's list change selectability.
		hps = _hps;
		SetSelectTeamCallback(_changeCallback, _endCallback);
		isAutoSelected = false;
		// If the phase is already On, this does nothing, and ChangeTeam is not re-run.
		ChangePhase(Phase.On);
	}

	public void SetSelectTeamCallback (System.Action<uint> _changeCallback = null, System.Action<uint> _endCallback = null) {
		changeCallback = _changeCallback;
		endCallback = _endCallback;
	}

	// 部隊選択を中断
	public void Pause (bool _isPaused) {
		ChangePhase(Phase.Pause);
	}

	public void ChangeTeam (uint _teamNo) {
		// The decide button follows the team's HP. Outside On and Pause, only the centered item
		// stays visible.
		decideButton.on = isSelectableTeam(_teamNo);
		var index = (int)_teamNo - 1;
		rollListAdviser.SetCenterChild(index);
		switch (phase) {
		case Phase.On:
		case Phase.Pause:
			rollListAdviser.FixAllItems(false);
			break;
		
		default:
			rollListAdviser.FixAllItems(true);
			break;
		}
		// The adviser also reaches this callback while the list scrolls.
		if (changeCallback != null) {
			changeCallback(_teamNo);
		}
	}

	public void EnableDecideButton (bool enabled) {
		decideButton.enabled = enabled;
	}

	public void EnableWithDrawalButton (bool enabled) {
		// The button is shown only when both the argument and isWithdrawal are true.
		withdrawalButton.enabled = (enabled && isWithdrawal);
	}

	public void DecidePosition () {
		// With no withdrawal button, the decide button is moved to x = 0.
		decideButton.Position(!isWithdrawal);
	}

	private void EnableUI (bool _enabled) {
		bgPanel.gameObject.SetActive(_enabled);
		frontPanel.gameObject.SetActive(_enabled);
	}

	private void EnableRollList (bool _enabled) {
		rollListAdviserCollider.enabled = _enabled;
		rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
	}
	
	/// <summary>
	/// Unlike EnableUI, this toggles the frontPanel component, not its GameObject.
	/// </summary>
	private void EnableSelectTeam (bool _enabled) {
		frontPanel.enabled = _enabled;
		rollListAdviserCollider.enabled = _enabled;
		rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
	}

	public void SetTeamRoots (Transform _teamRoot1, Transform _teamRoot2, Transform _teamRoot3) {
		// Keys 1 to 3 are always set, nulls included. Only non-null roots are moved under
		// hiddenTeamRoot, and then the roll list is rebuilt.
		teamRoots.Clear();
		teamRoots.Add(1, _teamRoot1);
		teamRoots.Add(2, _teamRoot2);
		teamRoots.Add(3, _teamRoot3);
		if (_teamRoot1 != null) {
			_teamRoot1.parent = hiddenTeamRoot;
		}
		if (_teamRoot2 != null) {
			_teamRoot2.parent = hiddenTeamRoot;
		}
		if (_teamRoot3 != null) {
			_teamRoot3.parent = hiddenTeamRoot;
		}
		ResetAllItems();
	}

	public BossBoost GetBossBoost (int bossId) {
		// A bossId of 0 means no boss. A boost comes back only if the boss entry exists and
		// boostEnabled is set.
		if (bossId == 0) {
			return null;
		}
		
		var _externalData = SingleObject<ExternalData>.instance;
		if (_externalData.bosses.ContainsKey(bossId)) {
			var bossList = _externalData.bosses[bossId];
			if (bossList.boostEnabled) {
				return bossList.boost;
			}
		}
		return null;
	}

	// ブーストウィンドウを開く
	// NOTE: セレクト画面のページを切り替えないとバトル画面のページが開けないのでここに記述
	public void OpenBossBoostWindow (int bossId) {
		if (bossId == 0) {
			return;
		}

		// If no BattlePageManager is found, the call is skipped.
		var manager = SingleObject<SceneManager>.instance.GetPageManager<BattlePageManager>();
		if (manager != null) {
			manager.OpenBossBoostWindow(GetBossBoost(bossId));
		}
	}

	// ブーストウィンドウが開いているか
	// NOTE: セレクト画面のページを切り替えないとバトル画面のページが開けないのでここに記述
	public bool IsOpenBossBoostWindow () {
		var manager = SingleObject<SceneManager>.instance.GetPageManager<BattlePageManager>();
		return (manager != null && manager.IsOpenBossBoostWindow());
	}

	// 全部隊敗北確認ウィンドウを開く
	// NOTE: セレクト画面のページを切り替えないとバトル画面のページが開けないのでここに記述
	public void OpenDefeatAllTeamsConfirmWindow () {
		var manager = SingleObject<SceneManager>.instance.GetPageManager<BattlePageManager>();
		if (manager != null) {
			manager.OpenDefeatAllTeamsConfirmWindow();
		}
	}

	// 全部隊敗北確認ウィンドウが開いているか
	// NOTE: セレクト画面のページを切り替えないとバトル画面のページが開けないのでここに記述
	public bool IsOpenDefeatAllTeamsConfirmWindow () {
		var manager = SingleObject<SceneManager>.instance.GetPageManager<BattlePageManager>();
		return (manager != null && manager.IsOpenDefeatAllTeamsConfirmWindow());
	}

	public void ResetAllItems () {
		rollListAdviser.ResetAllItems();
	}






	public void OnClickBattleTower_LeftButton () {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		var index = rollListAdviser.GetCenterItemIndex();
		// SetCenterChild wraps the index, so stepping left from 0 centers the last item.
		rollListAdviser.SetCenterChild(index - 1);
	}

	public void OnClickBattleTower_RightButton () {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		var index = rollListAdviser.GetCenterItemIndex();
		rollListAdviser.SetCenterChild(index + 1);
	}

	public void OnClickBattleTower_DecideButton () {
		// Taps on a team with no HP are ignored. The buttons are hidden and the current item is
		// re-centered before End reports the team.
		if (!isSelectableTeam(currentTeamNo)) {
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		EnableDecideButton(false);
		EnableWithDrawalButton(false);
		var index = rollListAdviser.GetCenterItemIndex();
		rollListAdviser.SetCenterChild(index);
		ChangePhase(Phase.End);
	}

	public void OnClickBattleTower_WithdrawalButton () {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Battle 戻りボタンに遷移させる
		SingleObject<SceneManager>.instance.TransitTo(TransitMode.Battle_Withdrawal, false, false);
	}
}
