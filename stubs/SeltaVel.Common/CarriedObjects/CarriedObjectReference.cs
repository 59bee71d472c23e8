// Replacement for the framework's CarriedObjectReference, written from its callers.
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// A game object carried by a construct on behalf of a block: it keeps the object's place
	/// relative to the block, and the callback to run on it each update.
	/// </summary>
	public class CarriedObjectReference : ICarriedObjectReference
	{
		public delegate void DCarriedObjectUpdateCallback(ICarriedObjectReference reference, ITimeStep dt);

		private readonly Vector3 _localInVehiclePosition;

		public CarriedObjectReference(IAlive owner, GameObject objectItself, Vector3 localPosition, Quaternion localRotation, LevelOfDetail levelOfDetail = default(LevelOfDetail))
		{
			Owner = owner;
			ObjectItself = objectItself;
			LevelOfDetail = levelOfDetail;
			_localInVehiclePosition = localPosition;
			AllowShrinking = true;
			AllowCutawayClipping = true;
			VirtualParentLocalPositionInConstruct = localPosition;
			VirtualParentLocalRotationInConstruct = localRotation;
			if (objectItself != null)
			{
				objectItself.transform.localPosition = localPosition;
				objectItself.transform.localRotation = localRotation;
			}
		}

		public IAlive Owner { get; private set; }

		public GameObject ObjectItself { get; private set; }

		public LevelOfDetail LevelOfDetail { get; set; }

		public CarriedObjectReferenceRules Ruleset { get; set; }

		public CarriedObjects Carrier { get; set; }

		public DCarriedObjectUpdateCallback Callback { get; set; }

		public bool AllowShrinking { get; set; }

		public bool AllowCutawayClipping { get; set; }

		public bool NeedsToStayDispiteColors { get; set; }

		public Vector3 VirtualParentLocalPositionInConstruct { get; set; }

		public Quaternion VirtualParentLocalRotationInConstruct { get; set; }

		/// <summary>
		/// The material last set on every level of detail of the object.
		/// </summary>
		public object Material { get; private set; }

		public Vector3 LocalPosition
		{
			get
			{
				return ObjectItself != null ? ObjectItself.transform.localPosition : VirtualParentLocalPositionInConstruct;
			}
		}

		public Vector3 LocalInVehiclePosition
		{
			get
			{
				return _localInVehiclePosition;
			}
		}

		public Vector3 SafeLocalPosition
		{
			get
			{
				return LocalPosition;
			}
		}

		public Vector3 SafePosition
		{
			get
			{
				return ObjectItself != null ? ObjectItself.transform.position : Vector3.zero;
			}
		}

		public Quaternion SafeRotation
		{
			get
			{
				return ObjectItself != null ? ObjectItself.transform.rotation : Quaternion.identity;
			}
		}

		public Vector3 SafeForward
		{
			get
			{
				return SafeRotation * Vector3.forward;
			}
		}

		public Vector3 SafeUp
		{
			get
			{
				return SafeRotation * Vector3.up;
			}
		}

		/// <summary>
		/// Places the object relative to its virtual parent (the block, unless it was changed): the transform's own local
		/// position, in the construct, is the parent's plus this turned by the parent's rotation.
		/// </summary>
		public void SetLocalPosition(Vector3 localPosition)
		{
			if (ObjectItself != null)
			{
				ObjectItself.transform.localPosition = VirtualParentLocalPositionInConstruct + VirtualParentLocalRotationInConstruct * localPosition;
			}
		}

		public void SetLocalRotation(Quaternion localRotation)
		{
			if (ObjectItself != null)
			{
				ObjectItself.transform.localRotation = VirtualParentLocalRotationInConstruct * localRotation;
			}
		}

		public void SetPosition(Vector3 position)
		{
			if (ObjectItself != null)
			{
				ObjectItself.transform.position = position;
			}
		}

		public void SetRotation(Quaternion rotation)
		{
			if (ObjectItself != null)
			{
				ObjectItself.transform.rotation = rotation;
			}
		}

		public void SetRotationFromAnyThread(Quaternion rotation)
		{
			SetRotation(rotation);
		}

		public void SetForward(Vector3 forward)
		{
			if (ObjectItself != null && forward != Vector3.zero)
			{
				ObjectItself.transform.rotation = Quaternion.LookRotation(forward);
			}
		}

		public void SetScale(Vector3 scale)
		{
			if (ObjectItself != null)
			{
				ObjectItself.transform.localScale = scale;
			}
		}

		public void SetName(string name)
		{
			if (ObjectItself != null)
			{
				ObjectItself.name = name;
			}
		}

		public void SetActive(bool active)
		{
			if (ObjectItself != null)
			{
				ObjectItself.SetActive(active);
			}
		}

		public bool IsObjectActive()
		{
			return ObjectItself != null && ObjectItself.activeSelf;
		}

		public void RotateAroundLocalAxis(Vector3 axis, float angle)
		{
			if (ObjectItself != null)
			{
				ObjectItself.transform.localRotation = ObjectItself.transform.localRotation * Quaternion.AngleAxis(angle, axis);
			}
		}

		public void SetMaterialOnAllLevels<TMaterial>(TMaterial material, int level)
		{
			Material = material;
		}

		/// <summary>
		/// Runs the update callback on this object.
		/// </summary>
		public void RunCallback(ITimeStep dt)
		{
			if (Callback != null)
			{
				Callback(this, dt);
			}
		}

		/// <summary>
		/// Destroys the carried game object.
		/// </summary>
		public void Destroy()
		{
			if (ObjectItself != null)
			{
				Object.Destroy(ObjectItself);
				ObjectItself = null;
			}
		}
	}
}
