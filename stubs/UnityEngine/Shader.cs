// Stand-in for the engine's Shader, written from its callers: a named shader that draws nothing; global values are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

		private Shader()
		{
		}

		public static Shader Find(string name)
		{
			// Always returns a new shader, even for a name no shader has, unlike Unity, which
			// returns null then.
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id))
				{
					id = s_Ids.Count + 1;
					s_Ids[name] = id;
				}
				return id;
			}
		}

		public static void SetGlobalInt(string name, int value)
		{
			s_Globals[PropertyToID(name)] = value;
		}

		public static void SetGlobalInt(int nameID, int value)
		{
			s_Globals[nameID] = value;
		}

		public static void SetGlobalFloat(string name, float value)
		{
			s_Globals[PropertyToID(name)] = value;
		}

		public static void SetGlobalFloat(int nameID, float value)
		{
			s_Globals[nameID] = value;
		}

		public static void SetGlobalColor(string name, Color value)
		{
			s_Globals[PropertyToID(name)] = value;
		}

		public static void SetGlobalVector(string name, Vector4 value)
		{
			s_Globals[PropertyToID(name)] = value;
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
			s_Globals[PropertyToID(name)] = value;
		}

		public static int GetGlobalInt(string name)
		{
			object v;
			return s_Globals.TryGetValue(PropertyToID(name), out v) && v is int ? (int)v : 0;
		}

		public static float GetGlobalFloat(string name)
		{
			object v;
			return s_Globals.TryGetValue(PropertyToID(name), out v) && v is float ? (float)v : 0f;
		}

		public bool isSupported
		{
			get
			{
				// Always true.
				return true;
			}
		}

		public int maximumLOD { get; set; }
	}
}
