// Stand-in for the engine's Resources, written from its callers: the game's art is not shipped, so each load
// hands back a blank placeholder of the asked type (the same one for the same path and type).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		// An untyped load asks for any asset: it gives the plain placeholder of Object, a blank prefab.
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object found;
			if (s_Loaded.TryGetValue(key, out found) && found != null)
			{
				return found;
			}
			found = Placeholder(path, systemTypeInstance);
			if (found != null)
			{
				int slash = path.LastIndexOf('/');
				found.name = slash < 0 ? path : path.Substring(slash + 1);
				s_Loaded[key] = found;
			}
			return found;
		}

		private static Object Placeholder(string path, Type type)
		{
			string name = path;
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				// A prefab's blank art: an empty mesh and a renderer with no material.
				GameObject prefab = GameObject.EngineCreateAsset(name);
				prefab.EngineIsPlaceholder = true;
				prefab.AddComponent<MeshFilter>();
				prefab.AddComponent<MeshRenderer>();
				prefab.AddComponent<MeshCollider>();
				return prefab;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = GameObject.EngineCreateAsset(name);
				return type == typeof(Transform) ? go.transform : go.AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return ScriptableObject.CreateInstance(type);
			}
			if (type.IsAbstract)
			{
				return null;
			}
			return (Object)Activator.CreateInstance(type, true);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
		}

		public static Object[] LoadAll(string path)
		{
			return new Object[0];
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			return new Object[0];
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest(Load(path));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(Load<T>(path));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest(Load(path, type));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
