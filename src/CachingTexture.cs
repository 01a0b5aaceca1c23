/*
 * Caches downloaded textures both in memory and as PNG files under the persistent data path, keyed
 * by a SHA-1 digest of the URL. AddData stores a texture the first time its URL is seen. GetData
 * checks memory first, then disk; it deletes files older than thirty days and loads the rest back
 * into memory.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class CachingTexture
{
    private static CachingTexture _instance = null;

    /// <summary>
    /// One hash instance and one builder are reused by every GetHash call.
    /// </summary>
    SHA1 sha = new SHA1CryptoServiceProvider();

    StringBuilder sb = new StringBuilder();

    Dictionary<string, Texture2D> textureDatas = new Dictionary<string, Texture2D>();

    string directoryPath
    {
        get
        {
            return Application.persistentDataPath + "/Textures";
        }
    }

    public static CachingTexture instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new CachingTexture();
            }

            return _instance;
        }
    }

    public void AddData(string url, Texture2D tex2D)
    {
        string urlHash = GetHash(url);

        // A URL that is already cached keeps its first texture; later textures for it are neither
        // stored nor written.
        if(!textureDatas.ContainsKey(urlHash))
        {
            if(!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            textureDatas.Add(urlHash, tex2D);

            File.WriteAllBytes(directoryPath + "/" + urlHash, tex2D.EncodeToPNG());
        }
    }

    public Texture2D GetData(string url)
    {
        Texture2D cachingData;

        string urlHash = GetHash(url);

        if(!textureDatas.TryGetValue(urlHash, out cachingData))
        {
            if(!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            string filePath = directoryPath + "/" + urlHash;

            if(File.Exists(filePath))
            {
                System.DateTime createTime = File.GetLastWriteTime(filePath);

                // TimeSpan.Days truncates, so a file 30 days and 23 hours old still loads, while
                // one 31 days old is deleted and null is returned.
                if((UnbiasedTime.Instance.Now() - createTime).Days > 30)//30일 이상 경과
                {
                    File.Delete(filePath);
                }
                else
                {
                    // LoadImage resizes this 1x1 placeholder to the real size of the PNG.
                    cachingData = new Texture2D(1, 1);

                    cachingData.LoadImage(File.ReadAllBytes(filePath));

                    textureDatas.Add(urlHash, cachingData);
                }
            }
        }

        return cachingData;
    }

    string GetHash(string url)
    {
        if(sb.Length > 0)
        {
            sb.Remove(0, sb.Length);
        }

        byte[] hashData = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(url));

        for(int i = 0; i < hashData.Length; i++)
        {
            // Each byte is appended as a decimal number with no padding or separator, so bytes {1,
            // 255} give "1255" and the file name is plain digits.
            sb.Append(hashData[i]);
        }

        return sb.ToString();
    }
}
