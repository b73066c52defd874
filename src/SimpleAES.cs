using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's encryption: AES-256 in CBC mode with a key derived from the shared secret
/// (PBKDF2), a random IV written before the cipher text, all as Base64 text.
/// </summary>
public class SimpleAES
{
	private static readonly byte[] Salt = Encoding.ASCII.GetBytes ("cake-stack-save-salt");
	private const int Iterations = 10000;

	public static string EncryptStringAES (string plainText, string sharedSecret)
	{
		using (Aes aes = CreateAes (sharedSecret))
		{
			aes.GenerateIV ();
			byte[] plainBytes = Encoding.UTF8.GetBytes (plainText);
			byte[] cipherBytes = aes.CreateEncryptor ().TransformFinalBlock (plainBytes, 0, plainBytes.Length);
			byte[] output = new byte[aes.IV.Length + cipherBytes.Length];
			aes.IV.CopyTo (output, 0);
			cipherBytes.CopyTo (output, aes.IV.Length);
			return Convert.ToBase64String (output);
		}
	}

	/// <summary>
	/// Throws when the text is not Base64 or was not encrypted with this secret.
	/// </summary>
	public static string DecryptStringAES (string cipherText, string sharedSecret)
	{
		using (Aes aes = CreateAes (sharedSecret))
		{
			byte[] input = Convert.FromBase64String (cipherText);
			byte[] iv = new byte[aes.BlockSize / 8];
			Array.Copy (input, iv, iv.Length);
			aes.IV = iv;
			byte[] plainBytes = aes.CreateDecryptor ().TransformFinalBlock (input, iv.Length, input.Length - iv.Length);
			return Encoding.UTF8.GetString (plainBytes);
		}
	}

	private static Aes CreateAes (string sharedSecret)
	{
		Aes aes = Aes.Create ();
		using (Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes (sharedSecret, Salt, Iterations))
		{
			aes.Key = keyGenerator.GetBytes (32);
		}
		return aes;
	}
}
