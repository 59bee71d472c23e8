/*
 * Passes once the marker found by Condition.ForceId has been reached by Condition.FactionId, as
 * judged by the in-game marker's ReachedBy. A missing marker passes by default. GetDescription
 * picks one of four texts, based on whether the marker has a description and whether FactionId is
 * ObjectId.NoLinkage, which is described as any faction.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_MarkerReached : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_MarkerReached(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			// ForceId is used as the marker id for the MarkerSystem lookup, and GetCurrentStatus
			// does the same.
			Markers.InstanceMarker marker = Instance.MarkerSystem.GetMarker(Condition.ForceId);
			if (marker == null)
			{
				return _locFile.Get("Return_WaypointDoesntExist", "Waypoint doesn't exist so objective will pass by default");
			}
			// A non-empty Description is added in brackets after the marker name.
			if (marker.Description != null && !string.IsNullOrEmpty(marker.Description))
			{
				if (Condition.FactionId == ObjectId.NoLinkage)
				{
					return _locFile.Format("Return_MarkerMustBeReachedAnyFaction", "Marker {0} ({1}) must be reached by any faction", marker.Name, marker.Description);
				}
				// For a specific faction, the name shown comes from FactionSpecifications.
				FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(Condition.FactionId);
				return _locFile.Format("Return_MarkerMustBeReached", "Marker {0} ({1}) must be reached by {2}", marker.Name, marker.Description, faction.Name);
			}
			if (Condition.FactionId == ObjectId.NoLinkage)
			{
				return _locFile.Format("Return_MarkerMustBeReachedAnyFaction2", "Marker {0} must be reached by any faction", marker.Name);
			}
			FactionSpecificationFaction targetFaction = FactionSpecifications.i.GetFaction(Condition.FactionId);
			return _locFile.Format("Return_MarkerMustBeReached2", "Marker {0} must be reached by {1}", marker.Name, targetFaction.Name);
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			Markers.InstanceMarker marker = Instance.MarkerSystem.GetMarker(Condition.ForceId);
			if (marker == null)
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Get("Return_WaypointDoesntExist2", "Waypoint doesn't exist so pass by default")
				};
			}
			// FactionId, including NoLinkage, goes straight to ReachedBy, which decides what
			// counts as reached. Nothing is latched, so the result follows the marker's state at
			// each call.
			if (marker.InGameMarker.ReachedBy(Condition.FactionId))
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("Return_WaypointReached", "Waypoint ({0}) reached ", marker.Name)
				};
			}
			return new AssessmentReturn(met: false)
			{
				DescriptionOfState = _locFile.Format("Return_WaypointNotReached", "Waypoint ({0}) not reached ", marker.Name)
			};
		}

		static ConditionAssessment_MarkerReached()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_MarkerReached");
		}
	}
}
