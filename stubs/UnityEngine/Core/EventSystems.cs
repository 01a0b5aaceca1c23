// Stand-in for Unity's UnityEngine.EventSystems namespace (headless): src only imports it.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}
