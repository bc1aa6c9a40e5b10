using System;
using System.Security.Cryptography;
using System.Text;

// The save format of saved game state: text encrypted with Rijndael-128 (AES, CBC, zero padding)
// and kept as base64. Decrypted text may end in padding NULs, which callers trim.
public static class GameStateXML
{
	static Aes Create(string key, string iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.Zeros;
		aes.Key = Encoding.UTF8.GetBytes(key);
		aes.IV = Encoding.UTF8.GetBytes(iv);
		return aes;
	}

	public static string EncryptRJ128(string plainText, string key, string iv)
	{
		using (Aes aes = Create(key, iv))
		using (ICryptoTransform enc = aes.CreateEncryptor())
		{
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	public static string DecryptRJ128(string cipherText, string key, string iv)
	{
		using (Aes aes = Create(key, iv))
		using (ICryptoTransform dec = aes.CreateDecryptor())
		{
			byte[] cipher = Convert.FromBase64String(cipherText);
			return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
		}
	}
}
