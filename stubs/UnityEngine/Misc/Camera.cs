// Stand-in for Unity's Camera (headless): nothing is drawn; the projection math between world, viewport and screen is real.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField]
		float m_FieldOfView = 60f;
		[SerializeField]
		bool m_Orthographic;
		[SerializeField]
		float m_OrthographicSize = 5f;
		[SerializeField]
		float m_Depth;
		[SerializeField]
		int m_CullingMask = -1;
		[SerializeField]
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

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
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public int cullingMask
		{
			get { return m_CullingMask; }
			set { m_CullingMask = value; }
		}

		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		public RenderTexture targetTexture { get; set; }

		public float pixelWidth => targetTexture != null ? targetTexture.width * m_Rect.width : Screen.width * m_Rect.width;
		public float pixelHeight => targetTexture != null ? targetTexture.height * m_Rect.height : Screen.height * m_Rect.height;
		public float aspect => pixelWidth / pixelHeight;

		// Half height of the view at distance z in front of the camera.
		float HalfHeight(float z) => m_Orthographic ? m_OrthographicSize : MathF.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;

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
			return new Vector3(m_Rect.x * Screen.width + v.x * pixelWidth, m_Rect.y * Screen.height + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = new Vector3((position.x - m_Rect.x * Screen.width) / pixelWidth, (position.y - m_Rect.y * Screen.height) / pixelHeight, position.z);
			return ViewportToWorldPoint(v);
		}
	}
}
