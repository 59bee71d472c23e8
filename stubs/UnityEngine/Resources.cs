// Stand-in for the engine's Resources, written from its callers: the game's art is not shipped, so each load
// hands back a blank placeholder of the asked type (the same one for the same path and type): a blank asset's
// styles are empty and its loose art blank, a prefab's renderer has a blank material. A prefab the start makes
// (EngineAddPrefab) is given for its path instead.
using System;
using System.Collections.Generic;
using System.Reflection;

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

		// A prefab of the build's resources that the start makes (its art is not shipped, its parts are): the object leaves the
		// scene, and a load of the path, typed or not, gives it from now on.
		public static void EngineAddPrefab(string path, GameObject prefab)
		{
			prefab.EngineMakeAsset();
			s_Loaded[typeof(GameObject).FullName + "|" + path] = prefab;
			s_Loaded[typeof(Object).FullName + "|" + path] = prefab;
		}

		private static Object Placeholder(string path, Type type)
		{
			string name = path;
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				// A prefab's blank art: an empty mesh and a renderer with a blank material.
				GameObject prefab = GameObject.EngineCreateAsset(name);
				prefab.EngineIsPlaceholder = true;
				prefab.AddComponent<MeshFilter>();
				prefab.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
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
				return ScriptableObject.EngineCreateInstance(type, FillBlanks);
			}
			if (type.IsAbstract)
			{
				return null;
			}
			return (Object)Activator.CreateInstance(type, true);
		}

		// An asset's styles and loose art that the blank asset leaves unset: empty styles and blank textures, materials
		// and the like, as the asset's serialised fields always hold one.
		private static void FillBlanks(ScriptableObject asset)
		{
			for (Type t = asset.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsNotSerialized || field.IsInitOnly || field.GetValue(asset) != null)
					{
						continue;
					}
					if (field.FieldType == typeof(GUIStyle))
					{
						field.SetValue(asset, new GUIStyle());
					}
					else if (typeof(Object).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && !typeof(GameObject).IsAssignableFrom(field.FieldType)
						&& !typeof(Component).IsAssignableFrom(field.FieldType) && !typeof(ScriptableObject).IsAssignableFrom(field.FieldType)
						&& field.FieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						field.SetValue(asset, Activator.CreateInstance(field.FieldType, true));
					}
				}
			}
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
