// Replacement for the framework's ICarriedObjectReference, written from its callers.
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// An object carried by a construct, placed relative to the block that owns it.
	/// </summary>
	public interface ICarriedObjectReference : ITransformer
	{
		GameObject ObjectItself { get; }
		CarriedObjects Carrier { get; set; }
		CarriedObjectReference.DCarriedObjectUpdateCallback Callback { get; set; }
		bool AllowShrinking { get; set; }
		bool AllowCutawayClipping { get; set; }
		bool NeedsToStayDispiteColors { get; set; }
		Vector3 VirtualParentLocalPositionInConstruct { get; set; }
		Quaternion VirtualParentLocalRotationInConstruct { get; set; }
		Vector3 LocalPosition { get; }
		Vector3 LocalInVehiclePosition { get; }
		Vector3 SafeLocalPosition { get; }
		Vector3 SafeForward { get; }
		Vector3 SafeUp { get; }
		void SetLocalPosition(Vector3 localPosition);
		void SetLocalRotation(Quaternion localRotation);
		void SetPosition(Vector3 position);
		void SetRotation(Quaternion rotation);
		void SetRotationFromAnyThread(Quaternion rotation);
		void SetForward(Vector3 forward);
		void SetScale(Vector3 scale);
		void SetName(string name);
		void SetActive(bool active);
		bool IsObjectActive();
		void RotateAroundLocalAxis(Vector3 axis, float angle);
		void SetMaterialOnAllLevels<TMaterial>(TMaterial material, int level);
	}
}
