/*
 * A lookup table built once per type lets HashCore fold each input byte into the shared running
 * crc, and HashFinal inverts that value into the four-byte result.
 */
using System.Security.Cryptography;

// CRC-32 (IEEE 802.3 polynomial) as a HashAlgorithm; the hash is the four bytes big-endian.
public class CRC32 : HashAlgorithm
{
	static readonly uint[] table = CreateTable();
	uint crc = 0xffffffff;

	public CRC32()
	{
		HashSizeValue = 32;
	}

	static uint[] CreateTable()
	{
		uint[] t = new uint[256];
		for (uint i = 0; i < 256; i++)
		{
			uint c = i;
			for (int k = 0; k < 8; k++)
			{
				c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
			}
			t[i] = c;
		}
		return t;
	}

	public override void Initialize()
	{
		crc = 0xffffffff;
	}

	protected override void HashCore(byte[] array, int ibStart, int cbSize)
	{
		for (int i = ibStart; i < ibStart + cbSize; i++)
		{
			crc = table[(crc ^ array[i]) & 0xff] ^ (crc >> 8);
		}
	}

	protected override byte[] HashFinal()
	{
		uint v = ~crc;
		// Resetting here lets the same instance start a new hash without a separate Initialize
		// call.
		crc = 0xffffffff;
		return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
	}
}
