// Stand-in for Unity's Random (headless).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float value => (float)rng.NextDouble();

		public static float Range(float min, float max) => min + (max - min) * value;

		// Max is exclusive; when max <= min, min is returned as Unity does for an empty range.
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
