using UnityEngine;

public static class TransformExtension
{
	/// <summary>
	/// This transform or the first descendant of that name, depth first; null if none.
	/// </summary>
	public static Transform Search(this Transform target, string name)
	{
		return Utility.Search(target, name);
	}
}
