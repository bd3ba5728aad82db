// Stand-in for the Unity 4 engine (UnityEngine): renderers, meshes, materials, shaders, textures, lights, cameras.
// State only: nothing is drawn. A Mesh really holds its arrays; a blank mesh is one quad.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] materials = new Material[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { if (materials.Length == 0) materials = new Material[1]; materials[0] = value; }
		}

		// A renderer the scene would have held has a material.
		internal override void MakeBlank() { sharedMaterial = new Material((Shader)null) { name = gameObject.name }; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; }
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// A mesh filter the scene would have held has a mesh: a blank one (a quad).
		internal override void MakeBlank() { sharedMesh = Mesh.Quad(gameObject.name); }
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	// Arrays are copied in and out, as in Unity.
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		BoneWeight[] weights = new BoneWeight[0];
		Matrix4x4[] binds = new Matrix4x4[0];

		public Bounds bounds { get; set; }

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])binds.Clone(); } set { binds = (Matrix4x4[])value.Clone(); } }

		// Assigning triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			// No index is checked against the vertex array here, unlike Unity, which reports an
			// error when a triangle refers to a vertex that does not exist.
			set { tris = (int[])value.Clone(); RecalculateBounds(); }
		}

		/// <summary>
		/// Empty in this stub; in Unity it only marks the mesh as one that will be updated often,
		/// so no mesh data depends on it.
		/// </summary>
		public void MarkDynamic() { }

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		internal static Mesh Quad(string name)
		{
			Mesh m = new Mesh();
			m.name = name;
			m.verts = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
			m.norms = new Vector3[] { new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, -1f) };
			m.uvs = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
			m.triangles = new int[] { 0, 3, 1, 3, 0, 2 };
			return m;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }

		internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

		internal Shader() { }

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made on first request and then the same object for
			// that name until ResetGlobals. Unity returns null when no shader of that name exists,
			// so a null check after Find never fires in this stub.
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}

		/// <summary>
		/// Empty here, unlike Unity, which loads every shader in advance. SetGlobalFloat only
		/// records the value; nothing reads it back.
		/// </summary>
		public static void WarmupAllShaders() { }
		public static void SetGlobalFloat(string propertyName, float value) { globalFloats[propertyName] = value; }

		internal static void ResetGlobals() { globalFloats.Clear(); found.Clear(); }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		// Perspective, looking along the camera's forward; viewport x,y in 0..1, z the distance along forward.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			float z = p.z == 0f ? 1e-6f : p.z;
			return new Vector3(0.5f + 0.5f * p.x / (z * tan * aspect), 0.5f + 0.5f * p.y / (z * tan), p.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}
	}
}
