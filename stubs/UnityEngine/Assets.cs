// Stand-in for the Unity engine's data holders (UnityEngine): meshes, renderers, materials, textures,
// text assets, audio sources, particle systems and WWW (a real HTTP GET). Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] mesh_vertices = new Vector3[0], mesh_normals = new Vector3[0];
		Vector2[] mesh_uv = new Vector2[0];
		Color[] mesh_colors = new Color[0];
		Vector4[] mesh_tangents = new Vector4[0];
		int[] mesh_triangles = new int[0];

		// Like Unity, the arrays are handed out and taken in as copies.
		public Vector3[] vertices { get { return (Vector3[])mesh_vertices.Clone(); } set { mesh_vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])mesh_normals.Clone(); } set { mesh_normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])mesh_uv.Clone(); } set { mesh_uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])mesh_colors.Clone(); } set { mesh_colors = (Color[])value.Clone(); } }
		public Vector4[] tangents { get { return (Vector4[])mesh_tangents.Clone(); } set { mesh_tangents = (Vector4[])value.Clone(); } }
		public int[] triangles { get { return (int[])mesh_triangles.Clone(); } set { mesh_triangles = (int[])value.Clone(); } }

		public Bounds bounds
		{
			get
			{
				if (mesh_vertices.Length == 0) return new Bounds();
				Vector3 min = mesh_vertices[0], max = mesh_vertices[0];
				foreach (Vector3 v in mesh_vertices)
				{
					min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
					max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
				}
				// Only the size is set, so the centre stays at zero in this stub, unlike Unity,
				// whose mesh bounds are centred on the vertices.
				return new Bounds { size = max - min };
			}
		}

		internal Mesh copy()
		{
			Mesh m = (Mesh)MemberwiseClone();
			m.name = name;
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		[NonSerialized] bool owned;

		public Mesh sharedMesh { set { shared = value; owned = false; } }

		// Reading mesh gives this filter its own copy, as in Unity.
		public Mesh mesh
		{
			get
			{
				if (shared != null && !owned)
				{
					shared = shared.copy();
					owned = true;
				}
				return shared;
			}
			set { shared = value; owned = true; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		[NonSerialized] bool owned;

		public Material sharedMaterial { get { return shared; } set { shared = value; owned = false; } }

		// Reading material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (shared != null && !owned)
				{
					shared = new Material(shared);
					owned = true;
				}
				return shared;
			}
			set { shared = value; owned = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Vector2 mainTextureOffset;

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			values = new Dictionary<string, object>(source.values);
			mainTextureOffset = source.mainTextureOffset;
		}

		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetColor(string property, Color value) { values[property] = value; }
		public void SetTexture(string property, Texture2D value) { values[property] = value; }
		public void SetMatrix(string property, Matrix4x4 value) { values[property] = value; }
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are ignored in this stub, unlike Unity, which makes a texture of that
		/// size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// A started source stays playing until Stop in this stub, unlike Unity, where isPlaying
		/// turns false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public WWW(string url) { request = client.GetStringAsync(url); }

		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }

		internal override bool keep_waiting { get { return !request.IsCompleted; } }
	}
}
