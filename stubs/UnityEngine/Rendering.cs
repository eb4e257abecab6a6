// Stand-in for the Unity engine: textures, cameras, renderers, text, animation and sound; nothing renders, values are kept.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum CameraClearFlags { Skybox = 1, Color = 2 }
	public enum TextAnchor { UpperLeft }
	public enum FontStyle { Normal }
	public enum WrapMode { Default = 0, Loop = 2 }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	// Keeps its pixels; EncodeToPNG writes a PNG header with the size and the pixels in a private chunk, LoadImage reads both.
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(pixels, (y + j) * width + x, r, j * blockWidth, blockWidth);
			return r;
		}
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// The pixels stay as they were, unlike Unity, which copies the given area of the active
		/// render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		public byte[] EncodeToPNG()
		{
			var data = new System.Collections.Generic.List<byte>(signature);
			data.AddRange(new byte[] { 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' });
			data.AddRange(BigEndian(width)); data.AddRange(BigEndian(height));
			data.AddRange(new byte[] { 8, 6, 0, 0, 0, 0, 0, 0, 0 });
			data.AddRange(BigEndian(pixels.Length * 4)); data.AddRange(new[] { (byte)'s', (byte)'t', (byte)'U', (byte)'b' });
			foreach (Color c in pixels) data.AddRange(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Math.Round(Mathf.Clamp01(v) * 255f)));
			return data.ToArray();
		}
		public bool LoadImage(byte[] data)
		{
			// Only data in this stub's own layout gets its pixels. Unity decodes real PNG and JPG
			// files. Here a JPG gives false, and a real PNG takes its width and height from the
			// IHDR chunk but leaves every pixel at the default, all-zero color.
			if (data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
			Resize(ReadInt(data, 16), ReadInt(data, 20));
			if (data.Length >= 41 + pixels.Length * 4 && data[37] == 's' && data[38] == 't' && data[39] == 'U' && data[40] == 'b')
				for (int i = 0; i < pixels.Length; i++)
					pixels[i] = new Color(data[41 + i * 4] / 255f, data[42 + i * 4] / 255f, data[43 + i * 4] / 255f, data[44 + i * 4] / 255f);
			return true;
		}
		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static int ReadInt(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
		public void Release() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		/// <summary>
		/// Any property name sets mainTexture here, while in Unity the name picks which shader
		/// property gets the texture.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
	}

	public class Font : Object { }
	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		/// <summary>
		/// This is always a zero-size box, unlike Unity, where it encloses the renderer in world
		/// space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(); } }
	}
	public struct Bounds
	{
		public Vector3 size;
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Camera : Behaviour
	{
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public Rect pixelRect = new Rect(0f, 0f, Screen.width, Screen.height);
		public float aspect = 1f, orthographicSize = 5f;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public bool orthographic;
		public RenderTexture targetTexture;
		/// <summary>
		/// Nothing is drawn, so targetTexture keeps its contents, unlike Unity, which renders the
		/// camera's view into it.
		/// </summary>
		public void Render() { }
	}

	public class GUILayer : Behaviour { }

	public class GUIText : Behaviour
	{
		Material mat;
		public string text = "";
		public TextAnchor anchor;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Vector2 pixelOffset;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		// A plain measure: each character 0.6 of the font size wide, one font size high (16 when unset).
		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 16;
			return new Vector2(content.text.Length * size * 0.6f, size);
		}
	}

	public class AnimationCurve
	{
		public WrapMode postWrapMode;
		/// <summary>
		/// The arguments are ignored and the curve has no keys, unlike Unity, which makes a two-key
		/// line from start to end.
		/// </summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(); }
	}

	public class AnimationClip : Object
	{
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
	}

	// Plays nothing: an animation ends as soon as it starts.
	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public void AddClip(AnimationClip clip, string newName) { }
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world box it takes, axis-aligned (its rotation is not taken into account); a plain collider is a point.
		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 Extents { get { return Vector3.zero; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center { get { return transform.position + center; } }
		internal override Vector3 Extents { get { return Vector3.Scale(size, transform.lossyScale) * 0.5f; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Collision { }
}
