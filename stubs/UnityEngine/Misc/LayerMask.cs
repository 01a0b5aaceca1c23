// Stand-in for Unity's LayerMask (headless).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the project's layers that src names, from 8 on.
		static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Room Collision", "Camera Collision",
		};

		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
	}
}
