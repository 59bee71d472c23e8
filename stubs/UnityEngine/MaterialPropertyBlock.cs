// Stand-in for the engine's MaterialPropertyBlock, written from its callers: keeps the values it is given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MaterialPropertyBlock
	{
		private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

		internal void CopyFrom(MaterialPropertyBlock other)
		{
			m_Values.Clear();
			foreach (KeyValuePair<int, object> p in other.m_Values)
			{
				m_Values[p.Key] = p.Value;
			}
		}

		public bool isEmpty
		{
			get
			{
				return m_Values.Count == 0;
			}
		}

		public void Clear()
		{
			m_Values.Clear();
		}

		public void SetColor(string name, Color value)
		{
			m_Values[Shader.PropertyToID(name)] = value;
		}

		public void SetColor(int nameID, Color value)
		{
			m_Values[nameID] = value;
		}

		public void SetFloat(string name, float value)
		{
			m_Values[Shader.PropertyToID(name)] = value;
		}

		public void SetFloat(int nameID, float value)
		{
			m_Values[nameID] = value;
		}

		public void SetVector(string name, Vector4 value)
		{
			m_Values[Shader.PropertyToID(name)] = value;
		}

		public void SetVector(int nameID, Vector4 value)
		{
			m_Values[nameID] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			m_Values[Shader.PropertyToID(name)] = value;
		}

		/// <summary>
		/// This stub keeps the caller's array itself, so later edits to that array show up in the
		/// block. Unity copies the values when the call is made.
		/// </summary>
		public void SetVectorArray(string name, Vector4[] values)
		{
			m_Values[Shader.PropertyToID(name)] = values;
		}

		public void SetFloatArray(string name, float[] values)
		{
			m_Values[Shader.PropertyToID(name)] = values;
		}

		public Color GetColor(string name)
		{
			object v;
			return m_Values.TryGetValue(Shader.PropertyToID(name), out v) && v is Color ? (Color)v : Color.white;
		}

		public float GetFloat(string name)
		{
			object v;
			return m_Values.TryGetValue(Shader.PropertyToID(name), out v) && v is float ? (float)v : 0f;
		}

		public Vector4 GetVector(string name)
		{
			object v;
			return m_Values.TryGetValue(Shader.PropertyToID(name), out v) && v is Vector4 ? (Vector4)v : Vector4.zero;
		}
	}
}
