/*
 * Drives one status icon made of an icon sprite, a counter label and a row of arrow sprites. The
 * count setter shows or hides the whole icon through active, active toggles every widget together,
 * and rank decides how many arrows show and whether they use the up or down sprite set. Init must
 * run first, since optionLen stays zero until then and both arrow loops do nothing.
 */
using UnityEngine;

public class BattleBuffIcon : MonoBehaviour {
	private const string UPPER_NAME = "battle_arrow_up_status_{0:D2}";
	private const string LOWER_NAME = "battle_arrow_down_status_{0:D2}";
	[SerializeField]
	private UISprite icon = default(UISprite);
	[SerializeField]
	private UILabel counter = default(UILabel);

	[SerializeField]
	private UISprite[] options = new UISprite[0];
	private int optionLen = 0;
	private int optionRank = 0;
	private bool isUpper = true;

	public bool active {
		get {
			return this.enabled;
		}
		set {
			if (this.enabled == value) return;
			this.enabled = value;
			this.icon.enabled = value;
			this.counter.enabled = value;
			// Only the first |rank| arrows follow value; the rest stay hidden.
			var len = Mathf.Abs(this.optionRank);
			for (var i = this.optionLen - 1; 0 <= i; i--) {
				this.options[i].enabled = i < len && value;
			}
		}
	}
	public int rank {
		get {
			return this.optionRank;
		}
		set {
			if (this.optionRank == value) return;
			this.optionRank = value;
			var active = this.enabled;
			var len = Mathf.Abs(this.optionRank);
			// Sign picks the set and magnitude the count: rank -2 with three arrows shows arrows
			// 01 and 02 from the down set and hides the third. Zero counts as down and shows none.
			this.isUpper = (0 < this.optionRank);
			for (var i = this.optionLen - 1; 0 <= i; i--) {
				this.options[i].enabled = i < len && active;
				this.options[i].spriteName = string.Format(this.isUpper ? UPPER_NAME : LOWER_NAME, i + 1);
			}
		}
	}
	public int count {
		set {
			if (!this.counter) return;
			this.counter.text = value.ToString();
			// A count of zero or less hides the icon.
			this.active = (0 < value);
		}
	}

	private Transform _cachedTransform = null;
	public Transform cachedTransform {
		get {
			if (this._cachedTransform == null)
				this._cachedTransform = transform;
			return this._cachedTransform;
		}
	}
	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject {
		get {
			if (this._cachedGameObject == null)
				this._cachedGameObject = gameObject;
			return this._cachedGameObject;
		}
	}

	public void Init() {
		this.counter.targetLanguage = GameManager.instance.cachedGameObject;
		// Starts rank at the array length so every arrow shows; setting rank to that same value
		// later returns early and keeps the serialized sprite names.
		this.optionLen = this.optionRank = this.options.Length;
	}

	public void BattleUpdate() {}
}
