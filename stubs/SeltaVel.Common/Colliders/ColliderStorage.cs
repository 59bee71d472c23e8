// Replacement for the framework's store of a construct's colliders, written from the callers of ICollidersRestricted.ColliderStorage.
using System.Collections.Generic;
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// The colliders of a construct, and the physics layer they are on.
	/// </summary>
	public class ColliderStorage
	{
		public List<Collider> Colliders { get; } = new List<Collider>();

		/// <summary>
		/// The big colliders among the colliders.
		/// </summary>
		public IEnumerable<IBigCollider> ColliderList
		{
			get
			{
				foreach (Collider collider in Colliders)
				{
					BigCollider big = collider != null ? collider.gameObject.GetComponent<BigCollider>() : null;
					if (big != null)
					{
						yield return big;
					}
				}
			}
		}

		public Layers CurrentLayer { get; private set; }

		public bool Enabled { get; private set; } = true;

		/// <summary>
		/// Puts every collider on the given layer.
		/// </summary>
		public void SetLayer(Layers layer)
		{
			CurrentLayer = layer;
			foreach (Collider collider in Colliders)
			{
				if (collider != null)
				{
					collider.gameObject.layer = (int)layer;
				}
			}
		}

		/// <summary>
		/// Turns every collider on or off; true when that changed anything.
		/// </summary>
		public bool SetEnabled(bool enabled)
		{
			if (Enabled == enabled)
			{
				return false;
			}
			Enabled = enabled;
			foreach (Collider collider in Colliders)
			{
				if (collider != null)
				{
					collider.enabled = enabled;
				}
			}
			return true;
		}
	}
}
