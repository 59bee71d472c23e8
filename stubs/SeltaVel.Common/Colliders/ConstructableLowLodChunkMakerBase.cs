// Replacement for the framework's ConstructableLowLodChunkMakerBase, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// The low-detail chunks of a construct: for each big collider, the colour of each block it
	/// covers, worked out again whenever the colliders are rerun, used when the camera is far.
	/// </summary>
	public abstract class ConstructableLowLodChunkMakerBase<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, ILowLods
	{
		private readonly Dictionary<Vector3i, Color> _elements = new Dictionary<Vector3i, Color>();
		private bool _rerun = true;

		protected ConstructableLowLodChunkMakerBase(TConstruct construct) : base(construct)
		{
		}

		public bool LodEnabled { get; private set; }

		public bool SecondCamLodEnabled { get; private set; }

		public int ElementCount
		{
			get
			{
				return _elements.Count;
			}
		}

		public abstract IEnumerable<IBigCollider> GetAllColliders();

		protected abstract CamDistance GetCamDistanceModule();

		protected abstract bool IsElement(Vector3i localPosition, out Color color);

		public void SetLodEnabled(bool enabled)
		{
			LodEnabled = enabled;
		}

		public void SetSecondCamLodEnabled(bool enabled)
		{
			SecondCamLodEnabled = enabled;
		}

		public void RerunAllColliders()
		{
			_rerun = true;
		}

		public override void BlockAdded(TBlock block, Added addType)
		{
			_rerun = true;
		}

		public override void BlockRemoved(TBlock block, Removed removeType)
		{
			_rerun = true;
		}

		/// <summary>
		/// When asked to, works out again the colour of every block that the big colliders cover.
		/// </summary>
		protected void RunFixedUpdate(ITimeStep dt)
		{
			if (!_rerun)
			{
				return;
			}
			_rerun = false;
			_elements.Clear();
			foreach (IBigCollider collider in GetAllColliders())
			{
				BigCollider big = collider as BigCollider;
				BoxCollider box = big != null ? big.GetComponent<BoxCollider>() : null;
				if (box == null)
				{
					continue;
				}
				Vector3 min = box.center - box.size * 0.5f;
				Vector3 max = box.center + box.size * 0.5f;
				for (int x = Mathf.RoundToInt(min.x + 0.5f); x <= Mathf.RoundToInt(max.x - 0.5f); x++)
				{
					for (int y = Mathf.RoundToInt(min.y + 0.5f); y <= Mathf.RoundToInt(max.y - 0.5f); y++)
					{
						for (int z = Mathf.RoundToInt(min.z + 0.5f); z <= Mathf.RoundToInt(max.z - 0.5f); z++)
						{
							Vector3i position = new Vector3i(x, y, z);
							Color color;
							if (IsElement(position, out color))
							{
								_elements[position] = color;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Low-detail chunks draw nothing here.
		/// </summary>
		protected void LateUpdateRender()
		{
		}

		/// <summary>
		/// Low-detail chunks draw nothing in the secondary camera here.
		/// </summary>
		protected void ReflectRender()
		{
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				_elements.Clear();
			}
		}
	}
}
