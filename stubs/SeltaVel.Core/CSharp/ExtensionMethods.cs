// Replacement for the framework's extension methods on the engine's transforms and game objects, written from their callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.CSharp
{
	public static class ExtensionMethods
	{
		/// <summary>The first transform of the given name below this one (searching depth first), or null.</summary>
		public static Transform FindInHierarchy(this Transform root, string name)
		{
			// A placeholder prefab (its parts not shipped) gives a blank part of that name.
			return FindBelow(root, name) ?? (root.gameObject.EngineIsPlaceholder ? root.Find(name) : null);
		}

		static Transform FindBelow(Transform root, string name)
		{
			for (int i = 0; i < root.childCount; i++)
			{
				Transform child = root.GetChild(i);
				if (child.name == name)
				{
					return child;
				}
				Transform found = FindBelow(child, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>The first transform under root (depth first) whose name is one of the names, null if none.</summary>
		public static Transform FindInHierarchy(this Transform root, string[] names)
		{
			for (int i = 0; i < root.childCount; i++)
			{
				Transform child = root.GetChild(i);
				if (Array.IndexOf(names, child.name) >= 0)
				{
					return child;
				}
				Transform found = FindInHierarchy(child, names);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Destroys every child of the transform.</summary>
		public static void DestroyChildren(this Transform parent)
		{
			for (int i = parent.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
			}
		}

		/// <summary>The object's component of the type, added when it has none.</summary>
		public static T EnsureComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			return component != null ? component : gameObject.AddComponent<T>();
		}

		/// <summary>The first component of the object that implements the interface, or null.</summary>
		public static T GetInterface<T>(this GameObject gameObject) where T : class
		{
			foreach (Component component in gameObject.GetComponents<Component>())
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Takes the "(Clone)" that instantiating adds off the object's name.</summary>
		public static void RemoveCloneFromName(this Transform transform)
		{
			transform.name = transform.name.Replace("(Clone)", "").Trim();
		}

		/// <summary>Keeps only the turn about the vertical axis of the transform's rotation.</summary>
		public static void SetRotationYawOnly(this Transform transform)
		{
			transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
		}

		/// <summary>Keeps the transform's heading and pitch, taking away any roll.</summary>
		public static void SetRotationWithoutRoll(this Transform transform)
		{
			Vector3 euler = transform.rotation.eulerAngles;
			transform.rotation = Quaternion.Euler(euler.x, euler.y, 0f);
		}
	}
}
