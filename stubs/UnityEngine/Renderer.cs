// Stand-in for the engine's Renderer, written from its callers: holds its materials and settings, draws nothing.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_SharedMaterials = new Material[0];
		public bool enabled { get; set; } = true;

		public bool isVisible
		{
			get
			{
				// Always false, unlike Unity, which reports true while any camera sees it.
				return false;
			}
		}

		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public LightProbeUsage lightProbeUsage { get; set; }
		public ReflectionProbeUsage reflectionProbeUsage { get; set; }
		public int lightmapIndex { get; set; } = -1;

		public Bounds bounds
		{
			get
			{
				// A zero-size box at the transform's position, not the drawn geometry's world
				// bounds as in Unity.
				return new Bounds(transform.position, Vector3.zero);
			}
		}

		public Material sharedMaterial
		{
			get
			{
				return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null;
			}
			set
			{
				if (m_SharedMaterials.Length == 0)
				{
					m_SharedMaterials = new Material[1];
				}
				if (m_Owned.Length != m_SharedMaterials.Length)
				{
					m_Owned = new bool[m_SharedMaterials.Length];
				}
				m_SharedMaterials[0] = value;
				m_Owned[0] = false;
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				return (Material[])m_SharedMaterials.Clone();
			}
			set
			{
				m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Owned = new bool[m_SharedMaterials.Length];
			}
		}

		public Material material
		{
			get
			{
				if (m_SharedMaterials.Length == 0)
				{
					return null;
				}
				if (m_Owned.Length == 0 || !m_Owned[0])
				{
					OwnAll();
				}
				return m_SharedMaterials[0];
			}
			set
			{
				sharedMaterial = value;
				m_Owned[0] = true;
			}
		}

		public Material[] materials
		{
			get
			{
				OwnAll();
				return (Material[])m_SharedMaterials.Clone();
			}
			set
			{
				sharedMaterials = value;
				for (int i = 0; i < m_Owned.Length; i++)
				{
					m_Owned[i] = true;
				}
			}
		}

		// Which materials are this renderer's own copies (the rest are shared until first read through material).
		private bool[] m_Owned = new bool[0];

		private void OwnAll()
		{
			if (m_Owned.Length != m_SharedMaterials.Length)
			{
				m_Owned = new bool[m_SharedMaterials.Length];
			}
			for (int i = 0; i < m_SharedMaterials.Length; i++)
			{
				if (!m_Owned[i] && m_SharedMaterials[i] != null)
				{
					m_SharedMaterials[i] = new Material(m_SharedMaterials[i]);
				}
				m_Owned[i] = true;
			}
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			m_Block = properties;
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			if (m_Block != null)
			{
				dest.CopyFrom(m_Block);
			}
		}

		private MaterialPropertyBlock m_Block;
	}
}
