// Stand-in for NGUI's UIRect (headless).
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
}
