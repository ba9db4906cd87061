using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the strings SaveManager keeps in PlayerPrefs with the game's own fixed key, so a saved
/// value reads back only through Decrypt.
/// </summary>
public class SimplerAES
{
	static byte[] key = { 251, 199, 205, 34, 20, 166, 5, 11, 12, 56, 247, 227, 251, 109, 246, 193, 150, 37, 104, 211, 235, 13, 65, 202, 30, 84, 95, 167, 121, 131, 183, 161 };
	static byte[] vector = { 35, 211, 40, 101, 145, 82, 199, 225, 56, 26, 159, 1, 7, 219, 65, 11 };

	ICryptoTransform encryptor;
	ICryptoTransform decryptor;
	UTF8Encoding encoder;

	public SimplerAES()
	{
		Aes aes = Aes.Create();
		encryptor = aes.CreateEncryptor(key, vector);
		decryptor = aes.CreateDecryptor(key, vector);
		encoder = new UTF8Encoding();
	}

	public string Encrypt(string unencrypted)
	{
		byte[] buffer = encoder.GetBytes(unencrypted);
		return Convert.ToBase64String(encryptor.TransformFinalBlock(buffer, 0, buffer.Length));
	}

	public string Decrypt(string encrypted)
	{
		byte[] buffer = Convert.FromBase64String(encrypted);
		return encoder.GetString(decryptor.TransformFinalBlock(buffer, 0, buffer.Length));
	}
}
