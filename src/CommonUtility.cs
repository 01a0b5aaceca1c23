using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Text helpers for display width, allowed-character checks and locating folders on disk.
/// </summary>
public class CommonUtility
{
	/// <summary>
	/// 한글은 2byte로 치고, 영숫자는 1byte로 치고 문자열의 byte수를 구한다.
	/// </summary>
	/// <returns>byte수</returns>
	public static int GetStringBytesLength(string str)
	{
		int length = 0;

		int count = str.Length;
		for (int i = 0; i < count; i++)
		{
			// Any OtherLetter char (Hangul, CJK, kana) counts as 2 and everything else as 1, so
			// "ab가" gives 4.
			if (CharUnicodeInfo.GetUnicodeCategory(str[i]) == UnicodeCategory.OtherLetter)
			{
				length += 2;
			}
			else
			{
				++length;
			}
		}
		return length;
	}

	/// <summary>
	/// 특수문자 검증 규칙 (한글 or 영문 or 숫자)
	/// </summary>
	public static bool IsSpecialCharacter(string str)
	{
		return IsPatternMatch(str, @"[0-9a-zA-Z가-힣]");
	}

	/// <summary>
	/// 패턴 검사
	/// </summary>
	public static bool IsPatternMatch(string str, string pattern)
	{
		// True only when every char matches once; a single-char pattern like this means the whole
		// string is allowed characters, and an empty string also returns true.
		return Regex.Matches(str, pattern).Count == str.Length;
	}

	// returns the full directory path of a directory name. e.g. FindDirectory("Resources") = C:\\Users\\...\\AuroraShield-Client\\Resources
	// searches the current directory and each of its parents
	public static string FindDirectory(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			string dir = Directory.GetCurrentDirectory();
			while (true)
			{
				string path = dir + "\\" + name;
				if (Directory.Exists(path)) return path;
				// Stops at a root such as "C:" so the climb cannot run past the drive.
				if (dir.Length <= 2) break;
				dir = dir.Substring(0, dir.LastIndexOf("\\"));
			}
		}
		return string.Empty;
	}
}
