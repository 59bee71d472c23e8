// Replacement for the framework's TransformOrganiser (keeps loose scene objects under named parent objects), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class TransformOrganiser
	{
		public static TransformOrganiser Instance { get; } = new TransformOrganiser();

		readonly Dictionary<string, Transform> _parents = new Dictionary<string, Transform>();

		Transform Parent(string group)
		{
			if (!_parents.TryGetValue(group, out Transform parent) || parent == null)
			{
				parent = new GameObject(group).transform;
				_parents[group] = parent;
			}
			return parent;
		}

		/// <summary>Puts the transform under the parent object of the named group.</summary>
		public void Organise(Transform t, string group)
		{
			t.SetParent(Parent(group), true);
		}

		/// <summary>Destroys every object in the named group.</summary>
		public void ClearObjects(string group)
		{
			if (!_parents.TryGetValue(group, out Transform parent) || parent == null)
			{
				return;
			}
			for (int i = parent.childCount - 1; i >= 0; i--)
			{
				Object.Destroy(parent.GetChild(i).gameObject);
			}
		}
	}
}
