// Stand-in for Unity's Input (headless): keys are fed by the start program through EngineLoop.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// Keys down during the current frame; a press lasts one frame.
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool anyKeyDown { get { return down.Count > 0; } }
	}
}
