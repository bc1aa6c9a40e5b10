using UnityEngine;

// The field of one battle map: a grid of square cells in map coordinates (x right, y down), the
// three floors the team deploys on, and the share of lost life it heals when the team arrives.
public class Map : MonoBehaviour
{
	public const int CellSize = 80;

	public IVector2[] deployFloors = { new IVector2(1, 11), new IVector2(3, 11), new IVector2(5, 11) };
	public float damageHealRate = 0.2f;

	public static Vector2 ToPosition(IVector2 cell)
	{
		return new Vector2(cell.x * CellSize, cell.y * CellSize);
	}

	// Map position of the centre of the deploy floor of a team slot.
	public Vector2 GetDeployPosition(int slot)
	{
		return GameManager.MapToAreaCenter(ToPosition(deployFloors[slot % deployFloors.Length]));
	}

	public float GetDamageHealRate()
	{
		return damageHealRate;
	}
}
