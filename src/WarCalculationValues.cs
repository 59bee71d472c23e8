/*
 * Groups the values used when one faction weighs war against another. Each group holds a Metric
 * alongside the inputs it is based on. WarCalculationValues combines the seven metrics into one
 * total, so all seven groups must be set before Total is read.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;
using UnityEngine;

public class EagernessForWarMetric
{
	public float Metric { get; set; }

	public float TimeSinceLatestWar { get; set; }

	public float TotalDurationOfAllWars { get; set; }
}

public class EconomicValue
{
	public float Metric { get; set; }

	public float RawResourceGatheringValue { get; set; }

	public float OngoingWars { get; set; }
}

public class LogisticsOfWar
{
	public float Metric { get; set; }

	public float BoardersWithThem { get; set; }

	public float BoardersWithTheirEnemiesWhoHaveBoardersWithThem { get; set; }
}

public class RelationshipMetric
{
	public float Metric { get; set; }

	public float HowMuchWeDislikeThem { get; set; }

	public float TotalInfluenceOnThem { get; set; }

	public float TotalInfluenceOnUs { get; set; }
}

public class RelativeStrength
{
	public float Metric { get; set; }

	public float OurEffectiveStrength { get; set; }

	public float TheirEffectiveStrength { get; set; }
}

public class TerritorySizeAndForceDensity
{
	public float Metric { get; set; }

	public float TerritoryWeCanSupportAtRequiredDensity { get; set; }

	public float AreaWeAreTryingToClaim { get; set; }

	public float SensibleDensityToAchieve { get; set; }
}

public class ThreatLevelPerceived
{
	public float Metric { get; set; }

	public float ThreatToOurHq { get; set; }

	public float ThreatToOurResourceZones { get; set; }

	public float ThreatToOurLand { get; set; }

	public float ThreatToOurFleets { get; set; }
}

public class WarCalculationValues
{
	public TerritorySizeAndForceDensity TerritorySizeAndForcePointDensityMetric { get; set; }

	public RelativeStrength RelativeStrength { get; set; }

	public RelationshipMetric Relationship { get; set; }

	public EagernessForWarMetric EagernessForWar { get; set; }

	public ThreatLevelPerceived ThreatLevelPerceived { get; set; }
	
	public EconomicValue EconomicValue { get; set; }
	
	public LogisticsOfWar LogisticsOfWar { get; set; }

	/// <summary>
	/// Six metrics are multiplied and the threat metric is added, so a zero in any factor removes
	/// all but the threat. Example: 1 × 0.5 × 2 × 1 × 1 × 1 + 0.3 = 1.3.
	/// </summary>
	public float Total => TerritorySizeAndForcePointDensityMetric.Metric * RelativeStrength.Metric *
	                      Relationship.Metric * EagernessForWar.Metric * EconomicValue.Metric * LogisticsOfWar.Metric + ThreatLevelPerceived.Metric;

	public string GetTotalInColor()
	{
		// Returns the total rounded by Rounding.R1 as plain text.
		return Rounding.R1(this.Total).ToString();
	}
}
