// Stand-in for Unity's rendering types (headless): Renderer, Material, Mesh, MeshFilter, Texture, Texture2D, RenderTexture, ParticleSystem, RenderSettings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode
	{
		ExponentialSquared = 3,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] data = new byte[0];

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Keeps the encoded image as it is; the size is read from a PNG header.
		public bool LoadImage(byte[] data)
		{
			this.data = data;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			return data.Length > 0;
		}

		public byte[] EncodeToPNG() => data;
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Texture mainTexture
		{
			get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
			set { textures["_MainTex"] = value; }
		}

		public void SetTexture(string name, Texture value) => textures[name] = value;

		// Headless: colours and texture placement only matter for drawing.
		public void SetColor(string name, Color value)
		{
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
		}

		public void SetTextureScale(string name, Vector2 value)
		{
		}
	}

	public class Renderer : Component
	{
		[SerializeField]
		Material sharedMaterialValue;

		public Material sharedMaterial
		{
			get { return sharedMaterialValue; }
			set { sharedMaterialValue = value; }
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh meshValue;

		// Unity hands out an instance of the shared mesh; a blank one is made when there is none.
		public Mesh mesh
		{
			get { return meshValue ??= new Mesh(); }
			set { meshValue = value; }
		}
	}

	// Headless: a particle system has no particles and never plays.
	public class ParticleSystem : Component
	{
		public bool isPlaying => false;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
		public static float haloStrength { get; set; }
		public static float flareStrength { get; set; }
	}
}
