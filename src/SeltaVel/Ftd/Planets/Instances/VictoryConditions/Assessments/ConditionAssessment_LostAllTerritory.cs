/*
 * Passes when the condition's faction, having once held real territory, now holds almost none.
 * That means a current TerritorySize below 0.01 while the faction's PeakTerritorySize is above
 * 0.1. Otherwise it reports either no territory yet or the current and peak sizes.
 */
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments
{
	public class ConditionAssessment_LostAllTerritory : ConditionAssessment
	{
		public static ILocFile _locFile;

		public ConditionAssessment_LostAllTerritory(ConditionSettings condition, InstanceSpecification instance, AssessmentType type) : base(condition, instance, type)
		{
		}

		public override string GetDescription()
		{
			return _locFile.Get("String_LostAllTerritory", "Lost all territory");
		}

		protected override AssessmentReturn GetCurrentStatus()
		{
			InstanceFaction faction = Instance.Factions.GetFaction(Condition.FactionId);
			// An unknown faction fails rather than passing.
			if (faction == null)
			{
				return new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Get("String_NoFactionIsDefined", "No faction is defined for this requirement.")
				};
			}
			float territorySize = faction.Control.TerritorialAssets.TerritorySize();
			float peakTerritorySize = faction.PeakTerritorySize;
			// For example, a current size of 0.005 with a peak of 2.0 passes. A current size of
			// 0.005 with a peak of 0.05 falls to the next check and reports no territory yet.
			if (territorySize < 0.01f && peakTerritorySize > 0.1f)
			{
				return new AssessmentReturn(met: true)
				{
					DescriptionOfState = _locFile.Format("String_LostAllTerritoryPeakTerritory", "Lost all territory! Peak territory: {0}", peakTerritorySize)
				};
			}
			// A peak of exactly 0.1 skips both this branch and the pass branch, so it ends in the
			// current and peak report.
			if (peakTerritorySize < 0.1f)
			{
				return new AssessmentReturn(met: false)
				{
					DescriptionOfState = _locFile.Get("String_NoTerritoryYet", "No territory yet... we just started.")
				};
			}
			// Reached when 0.01 or more territory is still held after a peak above 0.1, or at the
			// exact 0.1 peak.
			return new AssessmentReturn(met: false)
			{
				DescriptionOfState = _locFile.Format("String_CurrentTerritory", "Current territory: {0}, Peak territory: {1}", territorySize, peakTerritorySize)
			};
		}

		static ConditionAssessment_LostAllTerritory()
		{
			_locFile = Loc.GetFile("VictoryConditions_Assessments_LostAllTerritory");
		}
	}
}
