// Stand-in for the engine's LayerMask, written from its callers: a bit for each of the 32 layers; names are kept as they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// Only the five built-in layers are named here; layers a project names give "" and -1,
		/// unlike the engine.
		/// </summary>
		private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };
		private int m_Mask;

		public int value
		{
			get
			{
				return m_Mask;
			}
			set
			{
				m_Mask = value;
			}
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.m_Mask = intVal;
			return m;
		}

		public static string LayerToName(int layer)
		{
			string n;
			return s_Names.TryGetValue(layer, out n) ? n : "";
		}

		public static int NameToLayer(string layerName)
		{
			foreach (KeyValuePair<int, string> p in s_Names)
			{
				if (p.Value == layerName)
				{
					return p.Key;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0)
				{
					mask |= 1 << l;
				}
			}
			return mask;
		}
	}
}
