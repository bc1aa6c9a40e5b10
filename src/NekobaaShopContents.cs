using UnityEngine;

/// <summary>
/// The body of a point shop page: its product list and the point display of each shop kind.
/// </summary>
public class NekobaaShopContents : MonoBehaviour
{
	[HideInInspector]
	public NekobaaPageManager nbpm;
	public InfiniteScrollNekobaaList scrollList;
	public PointShopInfo[] pointInfos;
	public PointShopInfo pointInfoLimited;

	/// <summary>
	/// The point display in use (the page shows only one).
	/// </summary>
	public PointShopInfo activeInfoObject
	{
		get
		{
			if (pointInfoLimited != null && pointInfoLimited.gameObject.activeSelf)
			{
				return pointInfoLimited;
			}
			if (pointInfos != null)
			{
				foreach (PointShopInfo info in pointInfos)
				{
					if (info != null && info.gameObject.activeSelf)
					{
						return info;
					}
				}
			}
			return pointInfoLimited;
		}
	}
}
