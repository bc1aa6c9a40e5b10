using UnityEngine;

/// <summary>
/// Layout limits of the payment item dialog's icon grid: icons per row, and the grid's scale once a row is full.
/// </summary>
public static class PaymentItemDialog
{
	public const int DIALOG_ITEM_ICON_MAX = 5;
	public static readonly Vector3 DIALOG_ITEM_ICON_MAX_SCALE = new Vector3(0.8f, 0.8f, 1f);
}
