using System.Text;

// The game's hiding of text files. The data this project ships is plain, so every call hands the
// bytes through unchanged (no codec).
public static class ObfuscatedText
{
	public static string Decode(byte[] data)
	{
		return data == null ? string.Empty : Encoding.UTF8.GetString(data);
	}

	public static byte[] EncodeFromBin(byte[] data)
	{
		return data;
	}

	public static byte[] DecodeToBin(byte[] data)
	{
		return data;
	}
}
