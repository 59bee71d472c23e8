// Replacement for the framework's ConstructableColliderCommon, written from its callers.
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// The colliders of a construct: one box around the blocks that use a big collider, rebuilt in
	/// the fixed update after blocks are added or removed.
	/// </summary>
	public abstract class ConstructableColliderCommon<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, IColliders
	{
		protected Transform _colliderParent;
		private GameObject _colliderObject;
		private bool _dirty = true;
		private bool _scrapping;

		protected ConstructableColliderCommon(TConstruct construct) : base(construct)
		{
		}

		protected abstract int MinX { get; }
		protected abstract int MaxX { get; }
		protected abstract int MinY { get; }
		protected abstract int MaxY { get; }
		protected abstract int MinZ { get; }
		protected abstract int MaxZ { get; }

		public abstract ILowLods LowLodChunks { get; }

		public ColliderStorage ColliderStorage { get; } = new ColliderStorage();

		public abstract object GetCollisionClass();

		public abstract object GetAllConstructClass();

		protected abstract bool IsElement(int x, int y, int z);

		public bool IsElementAt(int x, int y, int z)
		{
			return IsElement(x, y, z);
		}

		protected virtual void OnColliderChange(bool removalOrAdditionOfBigCollider)
		{
		}

		public bool SetEnabled(bool enabled)
		{
			return ColliderStorage.SetEnabled(enabled);
		}

		/// <summary>
		/// Once scrapping begins the colliders are no longer rebuilt.
		/// </summary>
		public void ScrappingBegins()
		{
			_scrapping = true;
		}

		/// <summary>
		/// Makes sure the colliders reach the given point, rebuilding them if it lies outside.
		/// </summary>
		public void ActivateAroundThisLocation(Vector3 localPosition)
		{
			if (localPosition.x < MinX || localPosition.x > MaxX || localPosition.y < MinY || localPosition.y > MaxY || localPosition.z < MinZ || localPosition.z > MaxZ)
			{
				_dirty = true;
			}
		}

		public override void BlockAdded(TBlock block, Added addType)
		{
			_dirty = true;
		}

		public override void BlockRemoved(TBlock block, Removed removeType)
		{
			_dirty = true;
		}

		protected void RebuildDamagedColliders(ITimeStep dt)
		{
			if (!_dirty || _scrapping || _colliderParent == null)
			{
				return;
			}
			_dirty = false;
			bool hadCollider = _colliderObject != null;
			if (hadCollider)
			{
				foreach (Collider old in _colliderObject.GetComponents<Collider>())
				{
					ColliderStorage.Colliders.Remove(old);
				}
				Object.Destroy(_colliderObject);
				_colliderObject = null;
			}
			bool any = false;
			int minX = int.MaxValue, minY = int.MaxValue, minZ = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue, maxZ = int.MinValue;
			for (int x = MinX; x <= MaxX; x++)
			{
				for (int y = MinY; y <= MaxY; y++)
				{
					for (int z = MinZ; z <= MaxZ; z++)
					{
						if (!IsElement(x, y, z))
						{
							continue;
						}
						any = true;
						minX = Mathf.Min(minX, x);
						minY = Mathf.Min(minY, y);
						minZ = Mathf.Min(minZ, z);
						maxX = Mathf.Max(maxX, x);
						maxY = Mathf.Max(maxY, y);
						maxZ = Mathf.Max(maxZ, z);
					}
				}
			}
			if (any)
			{
				_colliderObject = new GameObject("BIG COLLIDER");
				_colliderObject.transform.SetParent(_colliderParent);
				_colliderObject.transform.localPosition = Vector3.zero;
				_colliderObject.transform.localRotation = Quaternion.identity;
				BoxCollider box = _colliderObject.AddComponent<BoxCollider>();
				box.center = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f);
				box.size = new Vector3(maxX - minX + 1, maxY - minY + 1, maxZ - minZ + 1);
				_colliderObject.AddComponent<BigCollider>().ColliderClass = this;
				_colliderObject.layer = (int)ColliderStorage.CurrentLayer;
				ColliderStorage.Colliders.Add(box);
			}
			if (any || hadCollider)
			{
				OnColliderChange(true);
			}
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp && _colliderObject != null)
			{
				Object.Destroy(_colliderObject);
				_colliderObject = null;
				ColliderStorage.Colliders.Clear();
			}
		}
	}
}
