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
		coin = 3,
		friend_point = 4,
		g_ticket = 5,
		jewel_limited = 6,
	}
}
