// Stand-in for the Unity engine: materials, shaders, textures, meshes, renderers, lights, animators, GUI and gizmos, kept as data (the engine is not here; see README).
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Shader : Object
	{
		// The globals that the scripts set, kept as data.
		internal static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
		internal static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
		internal static readonly Dictionary<string, Texture> globalTextures = new Dictionary<string, Texture>();

		public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }

		public static void SetGlobalVector(string name, Vector4 value) { globalVectors[name] = value; }

		public static void SetGlobalTexture(string name, Texture value) { globalTextures[name] = value; }
	}

	public class Material : Object
	{
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
		public Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
			textureScales = new Dictionary<string, Vector2>(source.textureScales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }

		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }

		public void SetFloat(string name, float value) { floats[name] = value; }

		public void SetVector(string name, Vector4 value) { vectors[name] = value; }

		public void SetTexture(string name, Texture value) { textures[name] = value; }

		public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }

		public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }

		public Vector2 GetTextureOffset(string name) { return textureOffsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }

		public Vector2 GetTextureScale(string name) { return textureScales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1f, 1f); }
	}

	public enum FilterMode { Point, Bilinear }

	public enum TextureFormat { RGBA32, RGB24 }

	public enum RenderTextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		// Row by row from the bottom left, as the engine keeps them.
		public Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[x + y * width] = color;
		}

		public Color GetPixel(int x, int y)
		{
			// Coordinates out of range are clamped to the edge here. Unity clamps or repeats them
			// by the texture's wrap mode, and its default is repeat.
			return pixels[Mathf.Clamp(x, 0, width - 1) + Mathf.Clamp(y, 0, height - 1) * width];
		}

		public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		/// <summary>
		/// The pixel array is the only store, so changes are seen at once and Apply has nothing to
		/// upload. Unity needs Apply before the GPU copy changes.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			int channels = format == TextureFormat.RGB24 ? 3 : 4;
			byte[] data = new byte[width * height * channels];
			int i = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[x + y * width];
					data[i++] = ToByte(c.r);
					data[i++] = ToByte(c.g);
					data[i++] = ToByte(c.b);
					if (channels == 4) data[i++] = ToByte(c.a);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, channels == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }
	}

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		/// <summary>
		/// Each call makes a new texture and ReleaseTemporary drops nothing, whereas Unity reuses
		/// textures from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }

		public static void ReleaseTemporary(RenderTexture temp) { }

		public void Release() { }
	}

	public static class Graphics
	{
		/// <summary>
		/// Both overloads leave dest as it was, while Unity draws source, or the material pass,
		/// into it.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector3[] normalArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		Color[] colorArray = new Color[0];
		int[] triangleArray = new int[0];

		// Every getter and setter copies the array, as the engine's do.
		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }

		public Vector3[] normals { get { return (Vector3[])normalArray.Clone(); } set { normalArray = (Vector3[])value.Clone(); } }

		public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }

		public Color[] colors { get { return (Color[])colorArray.Clone(); } set { colorArray = (Color[])value.Clone(); } }

		public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		// The copy that this filter made of its mesh (a clone makes its own again).
		[System.NonSerialized] Mesh ownMesh;

		public Mesh mesh
		{
			get
			{
				if (ownMesh == null || sharedMesh != ownMesh)
				{
					// The copy keeps the shared mesh's name, where Unity adds " Instance" to it.
					ownMesh = sharedMesh == null ? new Mesh() : new Mesh { name = sharedMesh.name, vertices = sharedMesh.vertices, normals = sharedMesh.normals, uv = sharedMesh.uv, colors = sharedMesh.colors, triangles = sharedMesh.triangles };
					sharedMesh = ownMesh;
				}
				return ownMesh;
			}
			set { sharedMesh = ownMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// The copy that this renderer made of its material (a clone makes its own again).
		[System.NonSerialized] Material ownMaterial;

		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial != ownMaterial)
				{
					// The copy keeps the source name, where Unity names it with " (Instance)"
					// added.
					ownMaterial = new Material(sharedMaterial);
					sharedMaterial = ownMaterial;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class Animator : Behaviour
	{
		public Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public static int StringToHash(string name)
		{
			int hash = 17;
			// This gives other numbers than Unity's StringToHash, so ids computed here do not
			// match ids taken from the engine.
			foreach (char c in name) hash = hash * 31 + c;
			return hash;
		}

		public void SetBool(int id, bool value) { bools[id] = value; }

		public bool GetBool(int id) { return bools.TryGetValue(id, out bool b) && b; }
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public static class GUI
	{
		public static int depth;

		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawCube(Vector3 center, Vector3 size) { }

		public static void DrawWireCube(Vector3 center, Vector3 size) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }

		public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
	}
}
