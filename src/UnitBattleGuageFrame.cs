using UnityEngine;

// The plate of a team slot at the bottom of the screen: the gauges of its front unit and of the
// back partner that can swap in, and the attribute mark of the front unit, which cross-fades
// when the two swap.
public class UnitBattleGuageFrame : MonoBehaviour
{
	public UnitBattleGuage frontGauge;
	public UnitBattleGuage backGauge;
	public UISprite attribute;
	public UISprite changeAttribute;
	GameManager.BuddyUnit buddy;
	int changeId;

	public static UnitBattleGuageFrame Create(GameManager.BuddyUnit buddy, Transform parent)
	{
		GameObject go = new GameObject("UnitFrame");
		if (parent)
			go.transform.parent = parent;
		UnitBattleGuageFrame frame = go.AddComponent<UnitBattleGuageFrame>();
		frame.buddy = buddy;
		frame.AttrChange(0);
		return frame;
	}

	static string AttributeSprite(CharacterUnit unit)
	{
		return unit ? "attribute_" + unit.attribute : string.Empty;
	}

	// The front unit changed: fade = 0 shows its mark at once, otherwise the old mark fades out
	// over the swap. Returns the id the fade is driven by.
	public int AttrChange(int fade)
	{
		changeAttribute.spriteName = attribute.spriteName;
		attribute.spriteName = AttributeSprite(buddy.front);
		changeAttribute.alpha = fade != 0 ? 1f : 0f;
		attribute.alpha = fade != 0 ? 0f : 1f;
		return ++changeId;
	}

	public void AttrChangerLerpTSetup(int id)
	{
		AttrChangerLerpT(id, 0f);
	}

	public void AttrChangerLerpT(int id, float t)
	{
		if (id != changeId)
			return;
		attribute.alpha = t;
		changeAttribute.alpha = 1f - t;
	}

	void Update()
	{
		if (buddy == null)
			return;
		frontGauge.unit = buddy.front;
		backGauge.unit = buddy.back;
		backGauge.gameObject.SetActive(buddy.isBack);
	}
}
