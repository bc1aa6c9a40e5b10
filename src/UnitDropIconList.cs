using System.Collections.Generic;
using UnityEngine;

// The drops collected so far, shown in the give-up window: one icon per drop rarity with its
// count, five to a row.
public class UnitDropIconList : MonoBehaviour
{
	public UIGrid grid;
	readonly List<GameObject> icons = new List<GameObject>();

	public void Init(List<int> types, List<int> counts)
	{
		foreach (GameObject go in icons)
		{
			Destroy(go);
		}
		icons.Clear();
		grid.maxPerLine = 5;
		for (int i = 0; i < types.Count; ++i)
		{
			GameObject go = new GameObject("Drop_" + types[i]);
			go.transform.parent = grid.transform;
			go.AddComponent<UISprite>().spriteName = "drop_icon_" + types[i];
			UILabel count = new GameObject("Count").AddComponent<UILabel>();
			count.cachedTransform.parent = go.transform;
			count.text = "x" + counts[i];
			icons.Add(go);
		}
		grid.Reposition();
	}
}
