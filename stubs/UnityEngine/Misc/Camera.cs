// Stand-in for Unity's Camera (headless): nothing is drawn; the projection math between world, viewport and screen is real.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField]
		float fieldOfViewValue = 60f;
		[SerializeField]
		bool orthographicValue;
		[SerializeField]
		float orthographicSizeValue = 5f;
		[SerializeField]
		float depthValue;
		[SerializeField]
		int cullingMaskValue = -1;
		[SerializeField]
		Rect rectValue = new Rect(0f, 0f, 1f, 1f);

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public float fieldOfView
		{
			get { return fieldOfViewValue; }
			set { fieldOfViewValue = value; }
		}

		public bool orthographic
		{
			get { return orthographicValue; }
			set { orthographicValue = value; }
		}

		public float orthographicSize
		{
			get { return orthographicSizeValue; }
			set { orthographicSizeValue = value; }
		}

		public float depth
		{
			get { return depthValue; }
			set { depthValue = value; }
		}

		public int cullingMask
		{
			get { return cullingMaskValue; }
			set { cullingMaskValue = value; }
		}

		public Rect rect
		{
			get { return rectValue; }
			set { rectValue = value; }
		}

		public RenderTexture targetTexture { get; set; }

		/// <summary>
		/// These are floats in this stub and are never rounded; in Unity, pixelWidth and
		/// pixelHeight are ints.
		/// </summary>
		public float pixelWidth => targetTexture != null ? targetTexture.width * rectValue.width : Screen.width * rectValue.width;
		public float pixelHeight => targetTexture != null ? targetTexture.height * rectValue.height : Screen.height * rectValue.height;
		public float aspect => pixelWidth / pixelHeight;

		// Half height of the view at distance z in front of the camera.
		float HalfHeight(float z) => orthographicValue ? orthographicSizeValue : MathF.Tan(fieldOfViewValue * 0.5f * Mathf.Deg2Rad) * z;

		// The camera looks along its transform's forward (+z), with up (+y) as the top of the view.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(v.z);
			return new Vector3(0.5f + v.x / (2f * h * aspect), 0.5f + v.y / (2f * h), v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 v = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * v;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(rectValue.x * Screen.width + v.x * pixelWidth, rectValue.y * Screen.height + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = new Vector3((position.x - rectValue.x * Screen.width) / pixelWidth, (position.y - rectValue.y * Screen.height) / pixelHeight, position.z);
			return ViewportToWorldPoint(v);
		}
	}
}
