// Stand-in for the engine's assets and scene components: Resources (prefabs as small text files,
// text, PNG and WAV files beside the build), WWW over file:// and to this machine, Texture2D,
// materials and renderers (nothing is drawn), orthographic cameras, box colliders, audio as far
// as keeping its state, the immediate GUI box, and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset) && asset != null) return asset;
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".prefab": asset = Prefab.Read(file); break;
					case ".png": asset = Texture2D.FromPNG(File.ReadAllBytes(file)); break;
					case ".wav": asset = AudioClip.FromWAV(File.ReadAllBytes(file)); break;
					default: asset = new TextAsset(File.ReadAllText(file)); break;
				}
				if (asset == null) continue;
				asset.name = name;
				loaded[path] = asset;
				return asset;
			}
			return null;
		}

		/// <summary>
		/// Does nothing and returns nothing here, unlike Unity, which frees assets no longer
		/// referenced and returns an operation to wait on.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// A prefab is one object a line, nested by tabs:
	//   Name (x, y, z) | Component field=value field=value | Component
	// The position and the components are optional; '#' starts a comment line.
	static class Prefab
	{
		internal static GameObject Read(string file)
		{
			List<GameObject> stack = new List<GameObject>();
			GameObject root = null;
			foreach (string raw in File.ReadAllLines(file))
			{
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
				int depth = raw.Length - raw.TrimStart('\t').Length;
				string[] parts = raw.Trim().Split('|');
				string head = parts[0].Trim();
				int paren = head.IndexOf('(');
				GameObject go = new GameObject(paren < 0 ? head : head.Substring(0, paren).Trim(), true);
				if (paren >= 0)
				{
					string[] xyz = head.Substring(paren + 1).TrimEnd(')').Split(',');
					go.transform.localPosition = new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));
				}
				for (int i = 1; i < parts.Length; i++)
				{
					string[] words = parts[i].Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Component c = go.AddComponent(FindType(words[0]));
					for (int w = 1; w < words.Length; w++)
					{
						string[] kv = words[w].Split('=');
						SetMember(c, kv[0], kv[1]);
					}
				}
				stack.RemoveRange(depth, stack.Count - depth);
				if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
				else root = go;
				stack.Add(go);
			}
			return root;
		}

		static float Number(string s) { return float.Parse(s.Trim(), CultureInfo.InvariantCulture); }

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new InvalidDataException("Prefab: no component type " + name);
		}

		static void SetMember(Component c, string member, string text)
		{
			PropertyInfo p = c.GetType().GetProperty(member);
			FieldInfo f = c.GetType().GetField(member);
			Type type = p != null ? p.PropertyType : f.FieldType;
			object value = type == typeof(bool) ? bool.Parse(text)
				: type == typeof(string) ? text
				: Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (p != null) p.SetValue(c, value); else f.SetValue(c, value);
		}
	}

	public class Texture2D : Object
	{
		byte[] png;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public int width { get; private set; }
		public int height { get; private set; }
		public TextureWrapMode wrapMode { get; set; }

		internal static Texture2D FromPNG(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) return null;
			for (int i = 0; i < signature.Length; i++)
				if (data[i] != signature[i]) return null;
			// Only the header is read: width and height are the big-endian IHDR fields at bytes 16
			// and 20, whereas Unity decodes the whole image.
			Texture2D texture = new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
			texture.png = data;
			return texture;
		}

		static int BigEndian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }

		// The stand-in keeps no pixels: a texture made in code encodes as a blank image of its size.
		public byte[] EncodeToPNG()
		{
			if (png != null) return png;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				z.Write(new byte[(width * 4 + 1) * height], 0, (width * 4 + 1) * height);
			MemoryStream file = new MemoryStream();
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(file, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 });
			Chunk(file, "IDAT", raw.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[data.Length + 4];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			crc ^= 0xFFFFFFFF;
			int n = data.Length;
			s.Write(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
		}
	}

	// Loads at once; a coroutine that yields it goes on at the next frame. A file:// path that is
	// not rooted is taken from the application's folder. Only this machine is reached over http.
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = url.Substring("file://".Length);
					bytes = File.ReadAllBytes(Path.IsPathRooted(path) ? path : Path.Combine(Application.dataPath, path));
				}
				else if (url.StartsWith("http://127.0.0.1") || url.StartsWith("http://localhost"))
				{
					using (HttpClient client = new HttpClient())
						bytes = client.GetByteArrayAsync(url).Result;
				}
				else error = "Cannot resolve destination host";
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromPNG(bytes); } }
		public void Dispose() { bytes = null; }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
		public Color color { get; set; } = Color.white;
		public Texture2D mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; } = new Material();
		// Reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get { if (_material == null) { _material = new Material(sharedMaterial); sharedMaterial = _material; } return _material; }
			set { _material = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; } = Vector3.zero;
	}

	// Orthographic projection only: a camera sees 2 x orthographicSize world units of height.
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Only the camera's position is used and its rotation is ignored, unlike Unity, which
			// maps points through the camera's rotation too.
			Vector3 at = transform.position;
			return new Vector3(at.x + (p.x - Screen.width * 0.5f) * UnitsPerPixel, at.y + (p.y - Screen.height * 0.5f) * UnitsPerPixel, at.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 at = transform.position;
			return new Vector3((p.x - at.x) / UnitsPerPixel + Screen.width * 0.5f, (p.y - at.y) / UnitsPerPixel + Screen.height * 0.5f, p.z - at.z);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		internal static AudioClip FromWAV(byte[] data)
		{
			AudioClip clip = new AudioClip();
			// Unity decodes the clip. Here the length is the bytes after a 44-byte header divided
			// by the byte rate at offset 28. A file of 88244 bytes at 88200 bytes a second gives
			// (88244 - 44) / 88200 = 1 s; a file under 44 bytes gives 0.
			int byteRate = data.Length >= 44 ? BitConverter.ToInt32(data, 28) : 0;
			clip.length = byteRate > 0 ? (data.Length - 44) / (float)byteRate : 0;
			return clip;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	// Keeps what is playing; the stand-in has no sound device.
	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length); } }

		public void Play() { playing = true; startTime = Time.unscaledTime; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Replaces clip and restarts the source, unlike Unity, where PlayOneShot leaves clip
		/// unchanged and plays over whatever is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { clip = oneShot; Play(); }
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle box = new GUIStyle();
	}

	// Nothing is drawn: each box of the frame is kept as text for the host to print.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static List<string> drawn = new List<string>();
		public static void Box(Rect position, string text) { drawn.Add(text); }
	}
}
