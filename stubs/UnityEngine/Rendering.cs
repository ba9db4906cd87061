// Stand-in for the Unity engine (UnityEngine): meshes, materials (Substance ones included),
// textures, renderers, cameras and audio. Not the engine: nothing is drawn or heard; these hold
// their values, meshes really combine, a camera projects points, and a playing sound lasts its
// clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds meshes, materials, cameras and audio as plain values: meshes are concatenated on the
	/// CPU, the first read of a renderer's material copies its shared material once, and sounds are
	/// timed by their clip's length instead of being mixed.
	/// </summary>
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Material() { name = "Material"; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
		internal virtual Material Copy() { Material m = new Material(this); m.name = name + " (Instance)"; return m; }
	}

	public enum ProceduralCacheSize { Medium, Heavy, None, High = Heavy }
	public enum ProceduralPropertyType { Color3, Enum }

	public class ProceduralPropertyDescription
	{
		public string name;
		public string label;
		public ProceduralPropertyType type;
		public string[] enumOptions = new string[0];
	}

	/// <summary>A Substance material: it keeps the input values set on it; RebuildTextures builds nothing.</summary>
	public class ProceduralMaterial : Material
	{
		ProceduralPropertyDescription[] properties;
		Dictionary<string, object> inputs = new Dictionary<string, object>();
		public ProceduralCacheSize cacheSize = ProceduralCacheSize.Medium;

		/// <summary>The stand-in's material is made with the inputs its Substance asset would declare.</summary>
		public ProceduralMaterial(params ProceduralPropertyDescription[] properties) { this.properties = properties; name = "ProceduralMaterial"; }

		internal override Material Copy()
		{
			ProceduralMaterial m = (ProceduralMaterial)MemberwiseClone();
			m.inputs = new Dictionary<string, object>(inputs);
			m.name = name + " (Instance)";
			return m;
		}

		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() { return properties; }
		T Get<T>(string inputName) { object v; return inputs.TryGetValue(inputName, out v) && v is T t ? t : default(T); }
		public void SetProceduralColor(string inputName, Color value) { inputs[inputName] = value; }
		public Color GetProceduralColor(string inputName) { return Get<Color>(inputName); }
		public void SetProceduralFloat(string inputName, float value) { inputs[inputName] = value; }
		public void SetProceduralEnum(string inputName, int value) { inputs[inputName] = value; }
		public int GetProceduralEnum(string inputName) { return Get<int>(inputName); }
		public void RebuildTextures() { }
		public void ClearCache() { }
	}

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		int[] triangleArray = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Color32[] colors32 = new Color32[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public Mesh() { name = ""; }

		public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); RecalculateBounds(); } }
		public int vertexCount { get { return vertexArray.Length; } }

		public void MarkDynamic() { }
		public void RecalculateBounds()
		{
			if (vertexArray.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertexArray[0], Vector3.zero);
			foreach (Vector3 v in vertexArray) b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>Concatenates the meshes, each moved by its matrix, into this one.</summary>
		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		/// <summary>
		/// Only positions, normals, uv and triangles are combined here, while tangents and colors32
		/// keep their old values and mergeSubMeshes is ignored. Unity combines every vertex
		/// attribute and, when mergeSubMeshes is false, keeps one submesh per instance.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> tris = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
				int offset = verts.Count;
				Vector3[] source = ci.mesh.vertexArray;
				for (int i = 0; i < source.Length; i++)
				{
					verts.Add(m.MultiplyPoint3x4(source[i]));
					norms.Add(i < ci.mesh.normals.Length ? m.MultiplyVector(ci.mesh.normals[i]).normalized : Vector3.zero);
					uvs.Add(i < ci.mesh.uv.Length ? ci.mesh.uv[i] : Vector2.zero);
				}
				foreach (int t in ci.mesh.triangleArray) tris.Add(t + offset);
			}
			vertices = verts.ToArray();
			normals = norms.ToArray();
			uv = uvs.ToArray();
			triangles = tris.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public bool useLightProbes;
		Material shared;
		bool instanced;

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>As in the engine, the first read makes this renderer's own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (shared != null && !instanced) { shared = shared.Copy(); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleEmitter : Component { }

	public class AnimationCurve
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.FindLive(typeof(Camera))) if (((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				return null;
			}
		}

		/// <summary>Perspective projection to pixels (z = distance in front of the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			// Uses the whole Screen size, unlike Unity, which projects into the camera's own pixel
			// rectangle.
			float f = 0.5f * Screen.height / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
			return new Vector3(Screen.width * 0.5f + local.x * f / local.z, Screen.height * 0.5f + local.y * f / local.z, local.z);
		}
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	/// <summary>Plays nothing aloud: a played clip counts as playing for its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[System.NonSerialized] float playEnd = -1f;

		public bool isPlaying
		{
			get
			{
				// Only the GameObject's activity is checked, whereas Unity also reports false when
				// this component is disabled. Timing uses Time.realtimeSinceStartup, which here
				// moves only when a frame begins.
				if (playEnd < 0f || !gameObject.activeInHierarchy) return false;
				return loop || Time.realtimeSinceStartup < playEnd;
			}
		}
		public void Play()
		{
			float length = clip == null ? 0f : clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
			playEnd = Time.realtimeSinceStartup + length;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		/// <summary>Nothing is mixed here, so the output is silence.</summary>
		public static void GetOutputData(float[] samples, int channel) { System.Array.Clear(samples, 0, samples.Length); }
	}
}
