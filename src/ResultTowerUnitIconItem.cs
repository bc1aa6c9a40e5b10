using UnityEngine;
using Net;

// One unit on the experience page of a result: its icon and level, which counts up from the
// level before the battle to the level after it.
public class ResultTowerUnitIconItem : MonoBehaviour
{
	const float EffectTime = 1f;

	public UISprite icon;
	public UILabel levelLabel;
	public GameObject levelUpObject;
	CharaData before;
	CharaData after;
	float time = -1f;

	public bool isRunningEffect { get { return 0f <= time; } }

	public void InitItem()
	{
		icon.gameObject.SetActive(false);
		levelUpObject.SetActive(false);
		levelLabel.text = string.Empty;
	}

	public void SetItem(CharaData before, CharaData after, float scale)
	{
		// An empty team slot comes as null or as a blank unit (no unit number): it shows nothing.
		this.before = before != null && before.chara_no != 0 ? before : null;
		this.after = after ?? before;
		transform.localScale = Vector3.one * scale;
		icon.gameObject.SetActive(this.before != null);
		levelLabel.gameObject.SetActive(this.before != null);
		if (this.before == null)
			return;
		icon.spriteName = "unit_icon_" + before.chara_id;
		ShowLevel(before.chara_level);
	}

	// False when there is nothing to count up.
	public bool StartExpUpEffect()
	{
		if (before == null || after.chara_level == before.chara_level)
			return false;
		time = 0f;
		return true;
	}

	public void SkipExpUpEffect()
	{
		if (!isRunningEffect)
			return;
		time = -1f;
		Finish();
	}

	void ShowLevel(uint level)
	{
		levelLabel.text = "Lv." + level;
	}

	void Finish()
	{
		ShowLevel(after.chara_level);
		levelUpObject.SetActive(after.chara_level > before.chara_level);
	}

	void Update()
	{
		if (!isRunningEffect)
			return;
		time += Time.deltaTime;
		if (time < EffectTime)
		{
			ShowLevel((uint)Mathf.RoundToInt(Mathf.Lerp(before.chara_level, after.chara_level, time / EffectTime)));
			return;
		}
		time = -1f;
		Finish();
	}
}
