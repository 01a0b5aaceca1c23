/*
 * Encrypts strings to Base64 and back with a symmetric algorithm T, deriving the key and IV from a
 * password and salt through PBKDF2. Both directions derive the same bytes, so decryption needs the
 * same password, salt and T.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class CipherUtility
{
	public static string Encrypt<T>(string value, string password, string salt) where T : SymmetricAlgorithm, new()
	{
		DeriveBytes			  rgb		= new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
		SymmetricAlgorithm	  algorithm	= Activator.CreateInstance<T>();
		// The key length is the algorithm's default size in bits divided by 8. The IV is taken
		// from the next bytes of the same derived stream, so AES gets 32 key bytes and then 16 IV
		// bytes.
		byte[]				  rgbKey	= rgb.GetBytes(algorithm.KeySize >> 3);
		byte[]				  rgbIV		= rgb.GetBytes(algorithm.BlockSize >> 3);
		ICryptoTransform	  transform	= algorithm.CreateEncryptor(rgbKey, rgbIV);
		using (MemoryStream	  stream	= new MemoryStream())
		{
			using (CryptoStream	  cryptoStream	= new CryptoStream(stream, transform, CryptoStreamMode.Write))
			using (StreamWriter	  writer		= new StreamWriter(cryptoStream, Encoding.Unicode))
			{
				writer.Write(value);
			}
			// The array is read only after the writer's using block has closed the CryptoStream,
			// which writes the final padded block.
			return Convert.ToBase64String(stream.ToArray());
		}
	}

	public static string Decrypt<T>(string text, string password, string salt) where T : SymmetricAlgorithm, new()
	{
		DeriveBytes			  rgb			= new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
		SymmetricAlgorithm	  algorithm		= Activator.CreateInstance<T>();
		byte[]				  rgbKey		= rgb.GetBytes(algorithm.KeySize >> 3);
		byte[]				  rgbIV			= rgb.GetBytes(algorithm.BlockSize >> 3);
		ICryptoTransform	  transform		= algorithm.CreateDecryptor(rgbKey, rgbIV);
		using (MemoryStream	  stream		= new MemoryStream(Convert.FromBase64String(text)))
		using (CryptoStream	  cryptoStream	= new CryptoStream(stream, transform, CryptoStreamMode.Read))
		using (StreamReader	  reader		= new StreamReader(cryptoStream, Encoding.Unicode))
		{
			return reader.ReadToEnd();
		}
	}
}
