// Replacement for the framework's ComponentLoader (a prefab loaded by its resource path once, used through one of its components), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class ComponentLoader<T> where T : Component
	{
		readonly GameObjectLoader _prefab;
		T _singleton;

		public ComponentLoader(string path)
		{
			_prefab = new GameObjectLoader(path);
		}

		/// <summary>The component on the loaded prefab itself.</summary>
		public T Get()
		{
			GameObject prefab = _prefab.Get();
			return prefab != null ? prefab.GetComponent<T>() : null;
		}

		/// <summary>The one copy of the prefab, made the first time it is asked for.</summary>
		public T GetSingleton()
		{
			if (_singleton == null)
			{
				_singleton = InstantiateACopy();
			}
			return _singleton;
		}

		/// <summary>A copy at the prefab's own place; the component is added when the prefab lacks it.</summary>
		public T InstantiateACopy()
		{
			GameObject copy = Object.Instantiate(_prefab.Get());
			if (copy == null)
			{
				return null;
			}
			T component = copy.GetComponent<T>();
			return component != null ? component : copy.AddComponent<T>();
		}

		public T InstantiateACopy(Vector3 position, Quaternion rotation)
		{
			GameObject copy = Object.Instantiate(_prefab.Get(), position, rotation);
			if (copy == null)
			{
				return null;
			}
			T component = copy.GetComponent<T>();
			return component != null ? component : copy.AddComponent<T>();
		}

		/// <summary>A copy at the position and rotation, with the offset and extra rotation applied in the copy's own frame.</summary>
		public T InstantiateACopy(Vector3 position, Quaternion rotation, Vector3 localOffset, Quaternion localRotation)
		{
			GameObject copy = Object.Instantiate(_prefab.Get(), position + rotation * localOffset, rotation * localRotation);
			return copy != null ? copy.GetComponent<T>() : null;
		}

		/// <summary>A copy under the parent, at the local position and rotation.</summary>
		public T InstantiateACopy(Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			GameObject copy = Object.Instantiate(_prefab.Get(), parent);
			if (copy == null)
			{
				return null;
			}
			copy.transform.localPosition = localPosition;
			copy.transform.localRotation = localRotation;
			T component = copy.GetComponent<T>();
			return component != null ? component : copy.AddComponent<T>();
		}

		public T InstantiateACopy(Transform parent)
		{
			GameObject copy = Object.Instantiate(_prefab.Get(), parent);
			return copy != null ? copy.GetComponent<T>() : null;
		}

		/// <summary>A copy under a user interface parent, keeping its own layout rather than the parent's world position; the component is added when the prefab lacks it.</summary>
		public T InstantiateACopyUi(Transform parent)
		{
			GameObject copy = Object.Instantiate(_prefab.Get(), parent, false);
			if (copy == null)
			{
				return null;
			}
			T component = copy.GetComponent<T>();
			return component != null ? component : copy.AddComponent<T>();
		}
	}
}
