// Stand-in for Unity's SystemLanguage (headless).
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		Korean = 23,
	}
}
