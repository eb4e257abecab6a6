using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reversible encryption of bytes under a pass phrase (RushProtectData): AES with a key and IV
/// derived from the phrase by PBKDF2.
/// </summary>
public static class Encryption
{
	private static readonly byte[] Salt = Encoding.ASCII.GetBytes("RushProtectData");

	public static byte[] Encrypt(byte[] data, string passKey)
	{
		using (Aes aes = Create(passKey))
			return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
	}

	public static byte[] Decrypt(byte[] data, string passKey)
	{
		using (Aes aes = Create(passKey))
			return aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
	}

	private static Aes Create(string passKey)
	{
		byte[] keyIv = Rfc2898DeriveBytes.Pbkdf2(passKey, Salt, 1000, HashAlgorithmName.SHA256, 48);
		Aes aes = Aes.Create();
		aes.Key = keyIv[..32];
		aes.IV = keyIv[32..];
		return aes;
	}
}
