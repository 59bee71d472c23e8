/*
 * Gives a tracker a visible two-axis mount. In game only, ComponentStart creates a carried object
 * for the azimuth drive and parents an elevation object, built from the item's first sub-object
 * definition, beneath it. The carried object's callback, UpdateRotations, then turns the azimuth
 * drive by the yaw and the elevation drive by the pitch toward the tracked aim point. Both return
 * to identity when no target is held.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.Helpful;
using UnityEngine;


public abstract class AiTrackerWithAzAndElDrive : AiTrackerComponent
{
	/// <summary>
	/// Assigned only when InitSubobject finds the object definition.
	/// </summary>
	private Transform _elDrive;

	public override void ComponentStart()
	{
		if (Constants.Get.IsInGame)
		{
			InitSubobject();
		}
	}

	private void InitSubobject()
	{
		var reference = CarryThisWithUs(1, LevelOfDetail.Medium);
		// Registering UpdateRotations as the callback is what drives the per-step turning; the
		// carried object is passed back in as azDrive.
		reference.Callback = UpdateRotations;

		SubObjectReference subObjectReference = item.SubObjects.SubObjects[0];
		ObjectDefinition objectDefinition = Configured.i.Objects.Find(subObjectReference.ObjectReference.Reference, out bool found);
		if (found)
		{
			// When PaintWithBlock is set, the block's paintable meshes are passed so the elevation
			// part takes the block's paint; otherwise null is passed.
			GameObject elDriveObject = objectDefinition.CreateObject(subObjectReference.PaintWithBlock ? m_AllMeshesToPaint : null);
			elDriveObject.transform.parent = reference.ObjectItself.transform;
			elDriveObject.transform.localPosition = subObjectReference.LocalPosition;
			elDriveObject.transform.localRotation = subObjectReference.LocalRotation;
			_elDrive = elDriveObject.transform;
		}
	}

	private void UpdateRotations(ICarriedObjectReference azDrive, ITimeStep dt)
	{
		if (TO != null)
		{
			// With a target whose aim point is invalid, neither drive is touched, so both hold
			// their last rotation.
			if (TO.IsAimPointValid())
			{
				Vector3 aimPointPosition = TO.GetAimPointPosition();
				Vector3 toAimPoint = aimPointPosition - GameWorldPosition;
				// Converting to the block's local space makes the euler angles relative to the
				// block. Yaw (y) goes to azimuth and pitch (x) to elevation; an aim point straight
				// along local forward gives zero for both.
				Vector3 localToAimPoint = GlobalDirectionToLocalDirection(toAimPoint);
				Quaternion aimRotation = Quaternion.LookRotation(localToAimPoint, Vector3.up);
				Vector3 eulerAngles = aimRotation.eulerAngles;
				azDrive.SetLocalRotation(Quaternion.Euler(0f, eulerAngles.y, 0f));
				_elDrive.localRotation = Quaternion.Euler(eulerAngles.x, 0f, 0f);
			}
		}
		else
		{
			azDrive.SetLocalRotation(Quaternion.identity);
			_elDrive.localRotation = Quaternion.identity;
		}
	}
}
