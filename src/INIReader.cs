/*
 * Reads and writes key values in INI-style files through Windows kernel32 profile functions, so it
 * works only where that library exists. String and int overloads share the section, key, default
 * and path shape.
 */
using System.Text;  
using System.Runtime.InteropServices;  
using System.Security;  


public class INIReader
{
						   
    [DllImport("kernel32.dll")]
    private static extern int GetPrivateProfileString(string section,
        string key, string def, StringBuilder retVal, int size, string filePath);

    [DllImport("kernel32.dll")]
    private static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);

    [DllImport("kernel32.dll")]
    private static extern long WritePrivateProfileString(string section, string key,
            string val, string filePath);

    public static string GetValue(string section, string key, string def, string filePath)
    {
		// Values over 254 characters are cut to fit the 255-character buffer; the returned count
		// is not checked.
		StringBuilder sb = new StringBuilder(255);
		GetPrivateProfileString(section, key, def, sb, 255, filePath);
        return sb.ToString();
    }

    public static void SetValue(string section, string key, string value, string filePath)
    {
        WritePrivateProfileString(section, key, value, filePath);
    }

	public static int GetValue( string section, string key, int def, string filePath )
	{
		// Returns def when the key is absent.
		return GetPrivateProfileInt( section, key, def, filePath );
	}

	public static void SetValue( string section, string key, int value, string filePath )
	{
		WritePrivateProfileString( section, key, value.ToString(), filePath );
	}
}
