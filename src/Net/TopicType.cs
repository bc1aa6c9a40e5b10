// Kinds of items the shops and presents talk about.
namespace Net
{
	// The shop a jewel-shop product list belongs to (JewelPack: the pack shop of jewels).
	public enum TopicType
	{
		JewelPack = 1,
	}

	// The kind of an item in a package (type field of ItemPackageData and BoxData).
	public enum ItemStatusType
	{
		chara = 1,
		jewel = 2,
		coin = 6,
		friend_point = 7,
		g_ticket = 8,
		jewel_limited = 9,
	}
}
