// Stand-in for NGUI's UICamera (headless): the UI cameras; no touch is reported, so the touch positions stay at zero.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	static readonly List<UICamera> list = new List<UICamera>();

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Vector2 lastEventPosition;
	public static GameObject tooltipObject;

	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	public static Camera currentCamera { get { return mainCamera; } }

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
