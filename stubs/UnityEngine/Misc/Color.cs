// Stand-in for Unity's Color and ColorUtility (headless).
using System;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);

		/// <summary>
		/// Channels match when the sum of their absolute differences is under 1E-05, a stricter
		/// test than Unity's, which compares the squared distance with the square of that number.
		/// </summary>
		public static bool operator ==(Color lhs, Color rhs) =>
			MathF.Abs(lhs.r - rhs.r) + MathF.Abs(lhs.g - rhs.g) + MathF.Abs(lhs.b - rhs.b) + MathF.Abs(lhs.a - rhs.a) < 1E-05f;
		public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);

		public bool Equals(Color other) => r == other.r && g == other.g && b == other.b && a == other.a;
		public override bool Equals(object other) => other is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class ColorUtility
	{
		public static string ToHtmlStringRGB(Color color) =>
			string.Format("{0:X2}{1:X2}{2:X2}", Byte(color.r), Byte(color.g), Byte(color.b));

		static int Byte(float f) => (int)MathF.Round(Mathf.Clamp01(f) * 255f);
	}
}
