/*
 * Loads an XmlDocument from a byte array or a file path and saves one to a file as UTF-8 text.
 * Both loaders return null instead of throwing when input is empty, missing or not well-formed
 * XML.
 */
using UnityEngine;
using System.Text;
using System;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace Generic
{
	[Serializable]
    public static class XmlUtil
    {
		public static XmlDocument LoadXml(byte[] a_data)
		{
			// A null array is not checked and throws here; an empty one returns null without
			// parsing.
			if (a_data.Length == 0)
				return null;

			MemoryStream mStrm = new MemoryStream(a_data);
			XmlReader xmlReader = XmlReader.Create(mStrm);
			XmlDocument xmlDoc = new XmlDocument();

			try
			{
				xmlDoc.Load(xmlReader);
			}
			catch (Exception)
			{
				return null;
			}

			return xmlDoc;
		}

		public static XmlDocument LoadXml(string a_fullpath)
		{
			// A missing file returns null; read errors from ReadAllBytes fall outside the try and
			// propagate.
			if (!File.Exists(a_fullpath))
				return null;
	
			byte[] filedata = File.ReadAllBytes(a_fullpath);
		
			MemoryStream mStrm = new MemoryStream(filedata);
			XmlReader xmlReader = XmlReader.Create(mStrm);
			XmlDocument xmlDoc = new XmlDocument();

			try
			{
				xmlDoc.Load(xmlReader);				
			}
			catch (Exception e)
			{
				// Unlike the byte overload, this one logs the parse error before returning null.
				Debug.LogException(e);
				return null;
			}
			finally
			{
			}

			return xmlDoc;
		}

		/// <summary>
		/// XML 파일로 저장
		/// </summary>
		/// <param name="a_fullpath"></param>
		/// <param name="a_xmlDoc"></param>
		public static void WriteXml(string a_fullpath, XmlDocument a_xmlDoc)
		{
            // In either branch the file ends up holding only the new document, encoded as UTF-8.
            if (File.Exists(a_fullpath) == true)
            {
                File.Delete(a_fullpath);
                using (TextWriter textWriter = new StreamWriter(a_fullpath, false, Encoding.UTF8))
                {
                    a_xmlDoc.Save(textWriter);
                    textWriter.Close();
                }
            }
            else
            {
                TextWriter textWriter = new StreamWriter(a_fullpath, false, Encoding.UTF8);
                if (textWriter != null)
                {
                    a_xmlDoc.Save(textWriter);
                    textWriter.Close();
                }
            }
   		}
	}
}
