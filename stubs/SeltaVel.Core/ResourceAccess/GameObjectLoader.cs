// Replacement for the framework's GameObjectLoader (a prefab loaded by its resource path once), written from its callers.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Core.ResourceAccess
{
	public class GameObjectLoader : LoaderSimple<GameObject>
	{
		readonly Type[] _components;

		public GameObjectLoader(string path)
			: base(path)
		{
			_components = Type.EmptyTypes;
		}

		/// <summary>A prefab that always has the given components (added to the loaded prefab when it lacks them).</summary>
		public GameObjectLoader(string path, params Type[] components)
			: base(path)
		{
			_components = components;
		}

		GameObject Prefab()
		{
			GameObject prefab = Get();
			if (prefab != null)
			{
				foreach (Type component in _components)
				{
					if (prefab.GetComponent(component) == null)
					{
						prefab.AddComponent(component);
					}
				}
			}
			return prefab;
		}

		public string GetName()
		{
			return Path;
		}

		public GameObject InstantiateACopy()
		{
			return Object.Instantiate(Prefab());
		}

		public GameObject InstantiateACopy(Vector3 position, Quaternion rotation)
		{
			return Object.Instantiate(Prefab(), position, rotation);
		}

		/// <summary>A copy at the position and rotation, with the offset and extra rotation applied in the copy's own frame.</summary>
		public GameObject InstantiateACopy(Vector3 position, Quaternion rotation, Vector3 localOffset, Quaternion localRotation)
		{
			Quaternion finalRotation = rotation * localRotation;
			return Object.Instantiate(Prefab(), position + rotation * localOffset, finalRotation);
		}

		/// <summary>A copy made a child of the parent.</summary>
		public GameObject InstantiateACopy(Transform parent)
		{
			return Object.Instantiate(Prefab(), parent);
		}

		/// <summary>A copy under the parent, at the local position and rotation.</summary>
		public GameObject InstantiateACopy(Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			GameObject copy = Object.Instantiate(Prefab(), parent);
			if (copy != null)
			{
				copy.transform.localPosition = localPosition;
				copy.transform.localRotation = localRotation;
			}
			return copy;
		}
	}
}
