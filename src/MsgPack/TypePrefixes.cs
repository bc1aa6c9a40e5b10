/*
 * MessagePack type prefix bytes; each fixed-size form stores a small value or length in the low
 * bits of the prefix itself.
 */
namespace MsgPack
{
	public enum TypePrefixes : byte
	{
		/// <summary>
		/// PositiveFixNum covers 0x00 to 0x7f, and NegativeFixNum covers 0xe0 to 0xff, which
		/// encodes -32 to -1.
		/// </summary>
		PositiveFixNum = 0x00,
		NegativeFixNum = 0xe0,
		Nil = 0xc0,
		False = 0xc2,
		True = 0xc3,
		Float = 0xca,
		Double = 0xcb,
		UInt8 = 0xcc,
		UInt16 = 0xcd,
		UInt32 = 0xce,
		UInt64 = 0xcf,
		Int8 = 0xd0,
		Int16 = 0xd1,
		Int32 = 0xd2,
		Int64 = 0xd3,
		Raw16 = 0xda,
		Raw32 = 0xdb,
		Array16 = 0xdc,
		Array32 = 0xdd,
		Map16 = 0xde,
		Map32 = 0xdf,
		/// <summary>
		/// FixRaw holds a length of 0 to 31 in its low five bits, and FixArray and FixMap hold a
		/// count of 0 to 15 in their low four bits; for example, 0x93 is an array of three items.
		/// </summary>
		FixRaw = 0xa0,
		FixArray = 0x90,
		FixMap = 0x80,
	}
}
