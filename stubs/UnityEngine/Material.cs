// Stand-in for the engine's Material, written from its callers: keeps its shader, keywords and property values,
// draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
		private readonly HashSet<string> m_Keywords = new HashSet<string>();

		private Material()
		{
			shader = Shader.Find("Standard");
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			CopyPropertiesFromMaterial(source);
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = 2000;

		public string[] shaderKeywords
		{
			get { return new List<string>(m_Keywords).ToArray(); }
			set
			{
				m_Keywords.Clear();
				foreach (string k in value)
				{
					m_Keywords.Add(k);
				}
			}
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		private T Get<T>(int id, T fallback)
		{
			object v;
			return m_Values.TryGetValue(id, out v) && v is T ? (T)v : fallback;
		}

		public bool HasProperty(string name) { return m_Values.ContainsKey(Shader.PropertyToID(name)); }
		public bool HasProperty(int nameID) { return m_Values.ContainsKey(nameID); }
		public void SetColor(string name, Color value) { m_Values[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { m_Values[nameID] = value; }
		public Color GetColor(string name) { return Get(Shader.PropertyToID(name), Color.white); }
		public Color GetColor(int nameID) { return Get(nameID, Color.white); }
		public void SetFloat(string name, float value) { m_Values[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { m_Values[nameID] = value; }
		public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
		public float GetFloat(int nameID) { return Get(nameID, 0f); }
		public void SetInt(string name, int value) { m_Values[Shader.PropertyToID(name)] = (float)value; }
		public void SetInt(int nameID, int value) { m_Values[nameID] = (float)value; }
		public int GetInt(string name) { return (int)Get(Shader.PropertyToID(name), 0f); }
		public int GetInt(int nameID) { return (int)Get(nameID, 0f); }
		public void SetVector(string name, Vector4 value) { m_Values[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { m_Values[nameID] = value; }
		public Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
		public Vector4 GetVector(int nameID) { return Get(nameID, Vector4.zero); }
		public void SetTexture(string name, Texture value) { m_Values[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { m_Values[nameID] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
		public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }
		public void SetMatrix(string name, Matrix4x4 value) { m_Values[Shader.PropertyToID(name)] = value; }
		public Matrix4x4 GetMatrix(string name) { return Get(Shader.PropertyToID(name), Matrix4x4.identity); }
		public void SetTextureOffset(string name, Vector2 value) { m_Values[Shader.PropertyToID(name + "_ST_Offset")] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(Shader.PropertyToID(name + "_ST_Offset"), Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_Values[Shader.PropertyToID(name + "_ST_Scale")] = value; }
		public Vector2 GetTextureScale(string name) { return Get(Shader.PropertyToID(name + "_ST_Scale"), Vector2.one); }
		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
		public void SetOverrideTag(string tag, string val) { m_Values[Shader.PropertyToID("tag:" + tag)] = val; }
		/// <summary>
		/// This stub reads only values stored by SetOverrideTag and ignores searchFallbacks. Unity
		/// also looks up the tags the shader itself declares.
		/// </summary>
		public string GetTag(string tag, bool searchFallbacks) { return Get(Shader.PropertyToID("tag:" + tag), ""); }
		/// <summary>
		/// Always returns true and activates nothing, whereas Unity binds this shader pass for
		/// immediate drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<int, object> pair in mat.m_Values)
			{
				m_Values[pair.Key] = pair.Value;
			}
			foreach (string k in mat.m_Keywords)
			{
				m_Keywords.Add(k);
			}
		}

		internal override Object EngineCloneObject()
		{
			Material copy = new Material(this);
			copy.name = name + "(Clone)";
			return copy;
		}
	}
}
