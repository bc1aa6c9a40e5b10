namespace MIROVIA.NGUI.Effect.Import
{
	/// <summary>
	/// Values 0 to 2 follow declaration order, so append new kinds after UX.
	/// </summary>
	public enum AssetType
	{
		/// <summary>
		/// デッキカード.
		/// </summary>
		Card,

		/// <summary>
		/// アイコン.
		/// </summary>
		Icon,

		/// <summary>
		/// ユーザ拡張.
		/// </summary>
		UX,
	}
}
