// Stand-in for Unity's Input (headless): keys are fed by the start program through EngineLoop.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// Keys down during the current frame; a press lasts one frame.
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}
}
