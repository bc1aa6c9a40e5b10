using UnityEngine;

// The life bar over an enemy (and a gimmick): its fill follows the unit's life, a connect skill's
// name may show beside it, and it flashes when a connect effect opens.
public class HpBar : MonoBehaviour
{
	public UISprite bar;
	public UILabel label;
	float flash;

	public Transform cachedTransform { get { return transform; } }

	public static HpBar Create(Transform parent)
	{
		GameObject go = new GameObject("HpBar");
		if (parent)
			go.transform.parent = parent;
		HpBar hp = go.AddComponent<HpBar>();
		hp.bar.type = UIBasicSprite.Type.Filled;
		return hp;
	}

	public string connectLabel
	{
		set { label.text = value; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetValue(int value, int max)
	{
		bar.fillAmount = max <= 0 ? 0f : (float)value / max;
	}

	public void Flash()
	{
		flash = 0.3f;
	}

	public void BattleUpdate()
	{
		if (flash <= 0f)
			return;
		flash -= Time.deltaTime;
		bar.color = 0f < flash ? Color.white * 1.5f : Color.white;
	}
}
