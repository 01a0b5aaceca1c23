// Stand-in for NGUI's UILabel (headless): keeps its text; sizes are measured in characters.
using UnityEngine;

/// <summary>
/// Sizes assume half fontSize per character; NGUI measures real glyphs.
/// </summary>
public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 16;

	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(text))
			{
				return Vector2.zero;
			}
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Mathf.Max(longest, line.Length);
			}
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
		}
	}

	public override void MakePixelPerfect()
	{
		Vector2 size = printedSize;
		width = Mathf.Max(1, Mathf.CeilToInt(size.x));
		height = Mathf.Max(1, Mathf.CeilToInt(size.y));
	}
}
