using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.GridCasts.Filters;
using UnityEngine;

namespace SeltaVel.GridCasts
{
	/// <summary>
	/// One hit of a cast ray. Points and normals are kept in the frame of the object hit (its
	/// TransformationTransform) and turned into world space when read. Without a transformer the
	/// local values are already in world space.
	/// </summary>
	public abstract class BasicHit : IHit
	{
		protected Vector3 _inPointGlobal;
		protected Vector3 _outPointGlobal;
		protected Vector3 _globalNormal;
		protected Vector3 _globalNormalOutHole;

		public bool InUse { get; protected set; }

		public ITransformer TransformationTransform { get; protected set; }

		/// <summary>Where the ray enters the object hit, in its frame.</summary>
		public Vector3 InPointLocal { get; set; }

		/// <summary>Where the ray enters the grid cell holding the hit, in the object's frame.</summary>
		public Vector3 CellInPointLocal { get; set; }

		public Vector3 OutPointLocal { get; set; }

		public Vector3 LocalNormal { get; set; }

		public Vector3 LocalNormalOutHole { get; set; }

		/// <summary>Distance along the ray from its origin to the entry point.</summary>
		public float TotalLengthOfRay { get; set; }

		public Vector3 RayDirection { get; set; }

		public Vector3 RayLocalDirection { get; set; }

		public BarrierCondition From { get; set; }

		public BarrierCondition Into { get; set; }

		public Length PenetrationLengthIntoBlock { get; set; }

		public Vector3i LocalVoxelPosition { get; set; }

		public OutpointResetType PleaseResetTheLocalOutPoint { get; set; }

		/// <summary>
		/// The global points and normals are worked out on first read and kept, so they stay where
		/// the hit happened even if the object moves on.
		/// </summary>
		public Vector3 InPointGlobal
		{
			get
			{
				if (TransformationTransform == null)
				{
					return InPointLocal;
				}
				if (_inPointGlobal == Vector3.zero)
				{
					_inPointGlobal = LocalPointToGlobal(InPointLocal);
				}
				return _inPointGlobal;
			}
		}

		public Vector3 OutPointGlobal
		{
			get
			{
				if (TransformationTransform == null)
				{
					return OutPointLocal;
				}
				if (_outPointGlobal == Vector3.zero)
				{
					_outPointGlobal = LocalPointToGlobal(OutPointLocal);
				}
				return _outPointGlobal;
			}
		}

		public Vector3 GlobalNormal
		{
			get
			{
				if (TransformationTransform == null)
				{
					return LocalNormal;
				}
				if (_globalNormal == Vector3.zero)
				{
					_globalNormal = TransformationTransform.SafeRotation * LocalNormal;
				}
				return _globalNormal;
			}
		}

		public Vector3 GlobalNormalOutHole
		{
			get
			{
				if (TransformationTransform == null)
				{
					return LocalNormalOutHole;
				}
				if (_globalNormalOutHole == Vector3.zero)
				{
					_globalNormalOutHole = TransformationTransform.SafeRotation * LocalNormalOutHole;
				}
				return _globalNormalOutHole;
			}
		}

		/// <summary>
		/// A point just before the entry into the hit's cell, in world space as the object stands
		/// now (not cached): a safe place for an explosion outside the block.
		/// </summary>
		public Vector3 DynamicJustPriorToCellInPointGlobal
		{
			get
			{
				return LocalPointToGlobal(JustPriorToCellInPointLocal);
			}
		}

		/// <summary>A point just before the entry into the hit's cell, in the object's frame.</summary>
		public Vector3 JustPriorToCellInPointLocal => CellInPointLocal - RayLocalDirection.normalized * 0.1f;

		/// <summary>A velocity bounced off the surface hit.</summary>
		public Vector3 Ricochet(Vector3 velocity)
		{
			return Vector3.Reflect(velocity, GlobalNormal);
		}

		/// <summary>Distance along the ray from its origin to where it leaves the block hit.</summary>
		public float DistanceToFreeSurface
		{
			get
			{
				return TotalLengthOfRay + Vector3.Distance(InPointLocal, OutPointLocal);
			}
		}

		/// <summary>The angle between a ray coming in along rayDirection and the surface normal (0 is head on).</summary>
		public Angle IncidenceAngle(Vector3 rayDirection)
		{
			return new Angle(Vector3.Angle(-rayDirection, GlobalNormal), AngleUnit.Degrees);
		}

		/// <summary>
		/// Sets the hit up from world-space values, with no transformer.
		/// </summary>
		public void Setup(Vector3 inPointGlobal, Vector3 outPointGlobal, Vector3 normalGlobal, Vector3 normalOutHoleGlobal)
		{
			InUse = true;
			TransformationTransform = null;
			InPointLocal = inPointGlobal;
			CellInPointLocal = inPointGlobal;
			OutPointLocal = outPointGlobal;
			LocalNormal = normalGlobal;
			LocalNormalOutHole = normalOutHoleGlobal;
			_inPointGlobal = inPointGlobal;
			_outPointGlobal = outPointGlobal;
			_globalNormal = normalGlobal;
			_globalNormalOutHole = normalOutHoleGlobal;
			PenetrationLengthIntoBlock = new Length(Vector3.Distance(inPointGlobal, outPointGlobal));
		}

		public virtual void Recycle(bool calledProperly = true)
		{
			InUse = false;
			TransformationTransform = null;
			From = BarrierCondition.None;
			Into = BarrierCondition.None;
			PenetrationLengthIntoBlock = new Length(0d);
			PleaseResetTheLocalOutPoint = OutpointResetType.NoDontReset;
			TotalLengthOfRay = 0f;
			_inPointGlobal = Vector3.zero;
			_outPointGlobal = Vector3.zero;
			_globalNormal = Vector3.zero;
			_globalNormalOutHole = Vector3.zero;
		}

		public abstract Length GetMaximumMaterialThickness();

		public virtual void CheckHit()
		{
		}

		protected Vector3 LocalPointToGlobal(Vector3 local)
		{
			if (TransformationTransform == null)
			{
				return local;
			}
			return TransformationTransform.SafePosition + TransformationTransform.SafeRotation * local;
		}
	}
}
