/*
 * Tracks a fleet's current position and rotation. Only the fleet id is serialized, so after
 * loading, Valid looks the fleet up by id on first use and caches it.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Returns.UniversalTransforms
{
	public class UniversalTransformReturnFleet : UniversalTransformReturnAbstract
	{
		public override ForceOrderType OrderType { get; } = ForceOrderType.Fleet;
		[JsonProperty]
		private FactionObjectId _fleetId;
		[JsonConstructor]
		public UniversalTransformReturnFleet()
		{
		}
		public UniversalTransformReturnFleet(Fleet theFleet)
		{
			Fleet = theFleet;
			_fleetId = Fleet.Id;
		}

		[JsonIgnore]
		public Fleet Fleet { get; private set; }
		/// <summary>
		/// Read fresh from the fleet on each call; an invalid or deleted fleet yields the default
		/// transform.
		/// </summary>
		public override UniversalTransform UniversalTransform => Valid ? new UniversalTransform(Fleet.Get_I_fleetCurrentPosition().GetUniversalPosition(), Fleet.Get_I_fleetCurrentPosition().GetRotation()) : default;

		public override bool Valid
		{
			get
			{
				if (Fleet == null)
				{
					Fleet = FleetManager.Instance.GetFleetByID(_fleetId);
				}
				// A null lookup leaves Fleet null, so the lookup repeats on every later check.
				return Fleet != null && !Fleet.Deleted;
			}
		}
		public override Quaternion GetRotationInFrame(UniversalFrame frame)
		{
			return frame.UniversalRotationToFrameRotation(UniversalTransform.UniversalRotation);
		}
		public override bool IsRelativeTo(object obj)
		{
			// Reference comparison with the resolved fleet.
			return obj == Fleet;
		}
	}
}
