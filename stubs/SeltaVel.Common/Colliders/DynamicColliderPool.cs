// Replacement for the framework's DynamicColliderPool, written from its callers.
using SeltaVel.Core.Pooling;
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// The pool of colliders lent out for moving objects. Reset takes back every collider it has
	/// handed out by switching it off.
	/// </summary>
	public class DynamicColliderPool : GenericPool<Collider>
	{
		public override void Reset()
		{
			foreach (Collider collider in PoolArray)
			{
				if (collider != null)
				{
					collider.gameObject.SetActive(false);
				}
			}
		}
	}
}
