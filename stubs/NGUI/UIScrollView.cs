// Stand-in for NGUI's UIScrollView (headless): nothing is dragged, so the content stays at its start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void ResetPosition()
	{
	}
}
