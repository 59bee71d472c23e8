// Replacement for the framework's TransformOrganiserPersistent (named parent objects that outlive scene loads), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	/// <summary>Like TransformOrganiser, but its parent objects are kept when a new scene loads.</summary>
	public class TransformOrganiserPersistent
	{
		public static TransformOrganiserPersistent Instance { get; } = new TransformOrganiserPersistent();

		readonly Dictionary<string, Transform> _parents = new Dictionary<string, Transform>();

		Transform Parent(string group)
		{
			if (!_parents.TryGetValue(group, out Transform parent) || parent == null)
			{
				GameObject gameObject = new GameObject(group);
				Object.DontDestroyOnLoad(gameObject);
				parent = gameObject.transform;
				_parents[group] = parent;
			}
			return parent;
		}

		/// <summary>Puts the transform under the parent object of the named group.</summary>
		public void Organise(Transform t, string group)
		{
			t.SetParent(Parent(group), true);
		}
	}
}
