/*
 * Encrypts and decrypts strings and byte arrays with DES, using one 8-byte value from the
 * constructor's string as both key and IV. The string methods wrap the byte path with UTF-8 text
 * and Base64 transport, so output of Encrypt(string) is read back only by Decrypt(string) with the
 * same key. Each call builds its own provider and streams, so an instance holds no state beyond
 * the key.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 파일에 DES암호화(복호화) 모듈을 추가함.
/// </summary>
public class DESCrypt
{
    private byte[] Skey = new byte[8];

    public DESCrypt(string strKey)
    {
		byte[] getBytes = System.Text.ASCIIEncoding.ASCII.GetBytes(strKey);
        // A key under 8 ASCII bytes is not applied and the field keeps its initial array; from a
        // longer key only the first 8 bytes are copied, so keys sharing those bytes act alike.
        if (getBytes.Length < 8)
        {
            return;
        }

        Skey = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            Skey[i] = getBytes[i];
        }
    }

    /// <summary>
    /// 문자열 암호화
    /// </summary>
    /// <param name="p_data"></param>
    /// <returns></returns>
    public string Encrypt(string p_data)
    {
        if (Skey.Length != 8)
        {
            throw new Exception("Invalid key. Key length must be 8 byte.");
        }

        DESCryptoServiceProvider desOperator = new DESCryptoServiceProvider();
        desOperator.Key = Skey;
        desOperator.IV = Skey;

        MemoryStream memStream = new MemoryStream();
        CryptoStream crypoStream = new CryptoStream(memStream,
          desOperator.CreateEncryptor(), CryptoStreamMode.Write);
        byte[] writeBytes, encryptedData;
        // Example: 5 UTF-8 bytes pad to one 8-byte block and give 12 Base64 characters, while
        // exactly 8 bytes gain a full padding block, giving 16 bytes and 24 characters.
        writeBytes = System.Text.Encoding.UTF8.GetBytes(p_data.ToCharArray());
        crypoStream.Write(writeBytes, 0, writeBytes.Length);
        // FlushFinalBlock pads and writes the last block; without it the output would lack that
        // block and could not be decrypted.
        crypoStream.FlushFinalBlock();
        encryptedData = memStream.ToArray();

        return System.Convert.ToBase64String(encryptedData);
    }

    /// <summary>
    /// 문자열 복호화
    /// </summary>
    /// <param name="p_data"></param>
    /// <returns></returns>
    public string Decrypt(string p_data)
    {
        DESCryptoServiceProvider desOperator = new DESCryptoServiceProvider();
		desOperator.Key = Skey;
		desOperator.IV = Skey;

        MemoryStream memStream = new MemoryStream();
        CryptoStream crypoStream = new CryptoStream(memStream,
          desOperator.CreateDecryptor(), CryptoStreamMode.Write);
        byte[] writeBytes;
        // Input must be Base64 text, or FromBase64String throws; a wrong key or altered data
        // usually throws on padding at FlushFinalBlock.
        writeBytes = System.Convert.FromBase64String(p_data);
        crypoStream.Write(writeBytes, 0, writeBytes.Length);
        crypoStream.FlushFinalBlock();

        return System.Text.Encoding.UTF8.GetString(memStream.ToArray());
    }

    /// <summary>
    /// 바이트 암호화
    /// </summary>
    /// <param name="a_data"></param>
    /// <returns></returns>
    public byte[] Encrypt(byte[] a_data)
    {
        DESCryptoServiceProvider desOperator = new DESCryptoServiceProvider();
        desOperator.Key = Skey;
        desOperator.IV = Skey;

        MemoryStream memStream = new MemoryStream();
        CryptoStream crypoStream = new CryptoStream(memStream,
          desOperator.CreateEncryptor(), CryptoStreamMode.Write);

        // Same as the string path without text encoding or Base64, so the result is raw cipher
        // bytes whose length is a multiple of 8.
        crypoStream.Write(a_data, 0, a_data.Length);
        crypoStream.FlushFinalBlock();

        return memStream.ToArray();
    }

    /// <summary>
    /// 바이트 복호화
    /// </summary>
    /// <param name="a_data"></param>
    /// <returns></returns>
    public byte[] Decrypt(byte[] a_data)
    {
        DESCryptoServiceProvider desOperator = new DESCryptoServiceProvider();
        desOperator.Key = Skey;
        desOperator.IV = Skey;

        MemoryStream memStream = new MemoryStream();
        CryptoStream crypoStream = new CryptoStream(memStream,
          desOperator.CreateDecryptor(), CryptoStreamMode.Write);

        // a_data must be whole 8-byte blocks from Encrypt(byte[]) under the same key, or
        // FlushFinalBlock throws.
        crypoStream.Write(a_data, 0, a_data.Length);
        crypoStream.FlushFinalBlock();

        return memStream.ToArray();
    }
}
