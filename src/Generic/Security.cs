/*
 * Static helpers that hash bytes to an MD5 hex string and convert between strings and UTF-8 bytes.
 */
using UnityEngine;
using System.Text;
using System;
using System.Security.Cryptography;

namespace Generic
{
    public static class Security
    {
        //////////////////////////////////////////////////////////////////////////
        // User define method......
        public static string Md5Sum(byte[] a_bytes)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(a_bytes);

            string hash_val = string.Empty;
            for (int i = 0; i < hash.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, e.g. 0x0A gives "a", padded to "0a",
                // so the 16-byte hash yields 32 characters.
                hash_val += Convert.ToString(hash[i], 16).PadLeft(2, '0');
            }
            return hash_val.PadLeft(32, '0');
        }

        public static string ByteToString(byte[] a_strByte)
        {
            return Encoding.UTF8.GetString(a_strByte);
        }

		/// <summary>
		/// Inverse of ByteToString for any text UTF-8 can encode.
		/// </summary>
		public static byte[] StringToByte(string a_str)
		{
            return Encoding.UTF8.GetBytes(a_str);
		}
    }
}
