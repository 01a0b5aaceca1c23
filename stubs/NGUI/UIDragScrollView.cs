// Stand-in for NGUI's UIDragScrollView (headless).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
