/*
 * Encrypts and decrypts byte arrays with Rijndael, taking the key and IV as Base64 strings. Both
 * methods push the input through a write-mode CryptoStream into a memory buffer, so only the
 * transform differs. With the class defaults this means 128-bit blocks, CBC mode and PKCS7
 * padding, and the same key and IV must be used in both directions.
 */
using System.IO;
using System;
using System.Security.Cryptography;

public static class Cryptography
{
    public static byte[] EncryptBytes(byte[] bytes, string key, string iv)
    {
        using(RijndaelManaged crypto = new RijndaelManaged())
        {
            // The decoded key must be 16, 24 or 32 bytes long and the IV 16 bytes, or setting them
            // throws.
            crypto.Key = Convert.FromBase64String(key);
            crypto.IV = Convert.FromBase64String(iv);

            using(MemoryStream memLocal = new MemoryStream())
            {
                using(ICryptoTransform encrypto = crypto.CreateEncryptor())
                {
                    using(CryptoStream outStreamEncrypted = new CryptoStream(memLocal,
                        encrypto, CryptoStreamMode.Write))
                    {
                        outStreamEncrypted.Write(bytes, 0, bytes.Length);
                        // FlushFinalBlock writes the last padded block, so it must run before
                        // ToArray reads the buffer.
                        outStreamEncrypted.FlushFinalBlock();
                        return memLocal.ToArray();
                    }
                }
            }
        }
    }

    public static byte[] DecryptBytes(byte[] bytes, string key, string iv)
    {
        using(RijndaelManaged crypto = new RijndaelManaged())
        {
            crypto.Key = Convert.FromBase64String(key);
            crypto.IV = Convert.FromBase64String(iv);

            using(MemoryStream memLocal = new MemoryStream())
            {
                using(ICryptoTransform decrypto = crypto.CreateDecryptor())
                {
                    using(CryptoStream outStreamEncrypted = new CryptoStream(memLocal,
                        decrypto, CryptoStreamMode.Write))
                    {
                        outStreamEncrypted.Write(bytes, 0, bytes.Length);
                        // Here FlushFinalBlock strips the padding; a wrong key or IV, or truncated
                        // input, usually throws a CryptographicException at this point.
                        outStreamEncrypted.FlushFinalBlock();
                        return memLocal.ToArray();
                    }
                }
            }
        }
    }
}
