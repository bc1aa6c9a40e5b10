using System.Collections.Generic;
using UnityEngine;

// Shows an animation prefab linked to a screen part: the prefab is made under this object the
// first time it is shown.
public class PrefabLinkPlayer : MonoBehaviour
{
	public GameObject prefab;
	GameObject target;

	void Link()
	{
		if (!target && prefab)
		{
			target = Instantiate(prefab, transform);
			target.name = prefab.name;
		}
	}

	public void SetActiveTarget(bool active)
	{
		Link();
		if (target)
			target.SetActive(active);
	}

	public List<T> GetPlayerComponents<T>() where T : Component
	{
		Link();
		return target ? new List<T>(target.GetComponentsInChildren<T>(true)) : new List<T>();
	}
}
