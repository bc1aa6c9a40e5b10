using System.Collections.Generic;
using UnityEngine;

// The rewards found on the maps of a trial (tower) run, one line each.
public class InfiniteScrollMapRewardList : MonoBehaviour
{
	public UIGrid grid;
	readonly List<UILabel> lines = new List<UILabel>();

	public void Initialize(Dictionary<string, Net.EventInfoData> rewards)
	{
		foreach (UILabel l in lines)
		{
			Destroy(l.gameObject);
		}
		lines.Clear();
		if (rewards == null)
			return;
		foreach (KeyValuePair<string, Net.EventInfoData> r in rewards)
		{
			UILabel label = new GameObject("Reward_" + r.Key).AddComponent<UILabel>();
			label.cachedTransform.parent = grid.transform;
			label.text = r.Value.boxData != null ? r.Value.boxData.type + ":" + r.Value.boxData.id + " x" + r.Value.boxData.num : r.Key;
			lines.Add(label);
		}
		grid.Reposition();
	}
}
