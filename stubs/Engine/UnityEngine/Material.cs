// Stand-in for Unity's Shader, Material and Mesh (UnityEngine): properties kept in dictionaries, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Shader, Material and Mesh with plain storage. Property ids map to names in
	/// one shared table, material values sit in a dictionary keyed by name, and mesh arrays are
	/// only held.
	/// </summary>
	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly List<string> names = new List<string>();

		public Shader()
		{
		}

		// Every shader name is known to the stand-in.
		public static Shader Find(string name)
		{
			// Unity returns null for a shader name it cannot find; this one never does.
			return new Shader { name = name };
		}

		public static int PropertyToID(string name)
		{
			lock (ids)
			{
				int id;
				if (!ids.TryGetValue(name, out id))
				{
					id = names.Count;
					ids[name] = id;
					names.Add(name);
				}
				return id;
			}
		}

		internal static string IdToName(int id)
		{
			lock (ids)
			{
				return id >= 0 && id < names.Count ? names[id] : "#" + id;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		readonly HashSet<string> keywords = new HashSet<string>();

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		// Blank placeholder material.
		public Material()
			: this(Shader.Find("Standard"))
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			shader = mat.shader;
			renderQueue = mat.renderQueue;
			props.Clear();
			foreach (KeyValuePair<string, object> p in mat.props) props[p.Key] = p.Value;
			keywords.Clear();
			keywords.UnionWith(mat.keywords);
		}

		T Get<T>(string name, T fallback)
		{
			object v;
			return props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return new List<string>(keywords).ToArray(); } set { keywords.Clear(); if (value != null) keywords.UnionWith(value); } }

		/// <summary>
		/// True only once a value has been set on this material, whereas Unity asks the shader
		/// whether it declares the property.
		/// </summary>
		public bool HasProperty(string name) { return props.ContainsKey(name); }
		public bool HasProperty(int nameID) { return HasProperty(Shader.IdToName(nameID)); }

		public void SetFloat(string name, float value) { props[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }

		public void SetInt(string name, int value) { props[name] = (float)value; }
		public void SetInt(int nameID, int value) { SetInt(Shader.IdToName(nameID), value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public int GetInt(int nameID) { return GetInt(Shader.IdToName(nameID)); }

		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }

		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public Vector4 GetVector(int nameID) { return GetVector(Shader.IdToName(nameID)); }

		public void SetTexture(string name, Texture value) { props[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.IdToName(nameID)); }

		public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST.offset"] = value; }
		public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset(Shader.IdToName(nameID), value); }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }

		public void SetTextureScale(string name, Vector2 value) { props[name + "_ST.scale"] = value; }
		public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale(Shader.IdToName(nameID), value); }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }

		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
	}

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value ?? new Vector3[0]; } }
		/// <summary>
		/// This array and the ones below are stored and returned as they are, unlike Unity, which
		/// returns copies; only vertices is copied here.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int vertexCount { get { return m_Vertices.Length; } }
		public Bounds bounds { get; set; }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			triangles = new int[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			colors32 = new Color32[0];
		}

		public void MarkDynamic()
		{
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>
		/// Leaves normals as they are; Unity recomputes them from the triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}
}
