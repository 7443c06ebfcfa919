// Stand-in for the Unity engine's rendering types: renderers, materials, shaders, textures, text
// meshes, lines, trails, lens flares and particle emitters hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		private Color[] pixels;

		/// <summary>Not Unity API: the encoded image last loaded with LoadImage.</summary>
		public byte[] encoded { get; private set; }

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		private void Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			// Coordinates outside the texture are dropped here; Unity's SetPixel clamps or repeats
			// them by the texture's wrap mode.
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				pixels[y * width + x] = color;
			}
		}

		/// <summary>
		/// Does nothing here; Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Takes a PNG or JPEG's size from its header and keeps the bytes; pixels are not decoded.
		/// False for data that is neither.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h))
			{
				return false;
			}
			Resize(w, h);
			encoded = data;
			return true;
		}

		private static bool ImageSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null || data.Length < 24)
			{
				return false;
			}
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data[0] != 0xFF || data[1] != 0xD8)
			{
				return false;
			}
			int i = 2;
			while (i + 9 < data.Length && data[i] == 0xFF)
			{
				byte marker = data[i + 1];
				int length = (data[i + 2] << 8) | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (data[i + 5] << 8) | data[i + 6];
					w = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
				i += 2 + length;
			}
			return false;
		}
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader here, so this never returns null; Unity returns null for
			// a shader it cannot find.
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		public static void WarmupAllShaders()
		{
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Shader shader { get; set; }
		public Color color { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return textures.TryGetValue(propertyName, out texture) ? texture : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public void CopyPropertiesFromMaterial(Material source)
		{
			shader = source.shader;
			color = source.color;
			foreach (KeyValuePair<string, Texture> pair in source.textures)
			{
				textures[pair.Key] = pair.Value;
			}
			foreach (KeyValuePair<string, Vector2> pair in source.offsets)
			{
				offsets[pair.Key] = pair.Value;
			}
		}
	}

	public class Renderer : Component
	{
		private Material sharedMaterialValue;
		[System.NonSerialized]
		private bool instanced;

		public bool enabled { get; set; }

		public Renderer()
		{
			enabled = true;
		}

		/// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterialValue != null)
				{
					// The copy keeps the source's name here; Unity appends " (Instance)" to the
					// name of a material it instances this way.
					sharedMaterialValue = new Material(sharedMaterialValue);
				}
				instanced = true;
				return sharedMaterialValue;
			}
			set
			{
				sharedMaterialValue = value;
				instanced = true;
			}
		}

		public Material sharedMaterial
		{
			get { return sharedMaterialValue; }
			set
			{
				sharedMaterialValue = value;
				instanced = false;
			}
		}

		/// <summary>A unit mesh: the world bounds of a cube of the transform's scale at its position.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[0];

		public bool useWorldSpace { get; set; }
		public float startWidth { get; private set; }
		public float endWidth { get; private set; }
		public Color startColor { get; private set; }
		public Color endColor { get; private set; }

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; }
	}

	public sealed class LensFlare : Behaviour
	{
		public Color color { get; set; }
	}

	public class ParticleEmitter : Component
	{
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
	}
}
