// Stand-in for Unity's KeyCode (headless).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}
}
