using UnityEngine;

// An object drawn on the map among the units (a boss body, a gimmick): sorted by its map y, and
// animated by its sprite controller.
public class MapObjSort : MonoBehaviour
{
	public SpriteEffectController spriteController;
	public Vector2 mapPosition;

	public bool show
	{
		get { return spriteController && spriteController.gameObject.activeSelf; }
		set
		{
			if (spriteController)
				spriteController.gameObject.SetActive(value);
		}
	}

	public static MapObjSort Create(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.parent = parent;
		MapObjSort mos = go.AddComponent<MapObjSort>();
		mos.spriteController = SpriteEffectController.Create("Sprite", go.transform);
		return mos;
	}

	void LateUpdate()
	{
		// Lower objects draw in front: z follows the map y.
		Vector3 p = new Vector3(mapPosition.x, -mapPosition.y, -mapPosition.y * 0.001f);
		transform.localPosition = p;
	}
}
