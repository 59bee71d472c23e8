/*
 * Air pump variant that gives buoyancy in water and in a denser air layer. Lift per unit volume is
 * interpolated between a water multiplier and an air multiplier. CalculateBuoyancy samples the
 * pumped positions, splits them into underwater and overwater shares, derives the volumes and
 * buoyancy centre, and counts leaks. AssessResponse then integrates flooding from those leak
 * counts each step and requests the force. StateChanged registers the pump, and
 * RecalculationFinished marks the leak data as fresh, so the first CalculateBuoyancy after
 * placement can seed the flood state.
 */
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class HeliumPump : AirPump {

    public static ILocFile _locFile = Loc.GetFile("Air_HeliumPump");

	/// <summary>
	/// Per the tech info text, leak rates are cubic metres per second per hole and FillRate is
	/// cubic metres per second, so an underwater hole leaks ten times faster than one above water.
	/// </summary>
	private static float LeakRateUnderwater = 10f, LeakRateOverwater = 1f, FillRate = 10f;

	/// <summary>
	/// This is the underwater share of the sampled volume, scaled by the sample step, and it is
	/// zeroed when the construct is out of the dense medium.
	/// </summary>
	private float _fullRealUnderwaterVolumeEstimate = 0f;

	private int _allLeaks = 0;

	public float WaterLiftMultiplier = 1.5f;
	public float AirLiftMultiplier = 1f;

	/// <summary>
	/// _isJustAdded is set on placement and _isLeaksUpdated when a recalculation finishes. Only
	/// when both are true does CalculateBuoyancy seed FloodedVolume, after which it clears both.
	/// </summary>
	private bool _isJustAdded = true, _isLeaksUpdated = false;

	/// <summary>
	/// Clamped at zero so that an underwater count larger than the total never yields a negative
	/// value.
	/// </summary>
	public int AboveWaterLeaks => Mathf.Max(0, _allLeaks - UnderwaterLeaks);

	/// <summary>
	/// Returns the air-layer height for every position. The base version is still called in
	/// CalculateBuoyancy for the water-relative altitude.
	/// </summary>
	protected override float HeightOfDenseMedium(Vector3i lp)
	{
		return WorldSpecification.i.Physics.AirDensityBeings;
	}

	public override string WindowTitle => _locFile.Get("WindowTitleHelium", "Helium pump Editor");
	/// <summary>
	/// Compares the AABB's m.y component against the air-layer height, so the whole construct is
	/// tested rather than a single position.
	/// </summary>
	public override bool IsInDenseMedium()
	{
		return MainConstruct.AABB.m.y < HeightOfDenseMedium(Vector3i.zero);
	}

	public override void BlockStart()
	{
		base.BlockStart();
		// Per-item code variables override the multipliers, and the fallbacks match the field
		// initialisers.
		WaterLiftMultiplier = item.Code.Variables.GetFloat("WaterLiftMultiplier", 1.5f);
		AirLiftMultiplier = item.Code.Variables.GetFloat("AirLiftMultiplier", 1f);
	}

    /// <summary>
    /// fillFraction is the share of positions not underwater, and it interpolates from the water
    /// multiplier at 0 to the air multiplier at 1. E.g. 100 positions with 40 underwater give 0.6,
    /// so with the defaults the force is 1.5 + 0.6 × (1 − 1.5) = 1.2 times the static force. An
    /// empty volume returns 0.
    /// </summary>
    public override float BuoyancyUpForce {
		get
		{
			var allPositions = localPositions.Count;
			var buoyancyUpForce = 0f;
			if (allPositions > 0)
			{
				var filledVolume = Mathf.Max(0f, allPositions - _fullRealUnderwaterVolumeEstimate);
				var fillFraction = Clamping.Clamp01(filledVolume / allPositions);
				buoyancyUpForce = Interp.TwoPointsClamped(0f, 1f, StaticPhysics.buoyancyUpForce * WaterLiftMultiplier,
					StaticPhysics.buoyancyUpForce * AirLiftMultiplier, fillFraction);
			}

			return buoyancyUpForce;
		}
    }

    /// <summary>
    /// Pumps on sub-constructs are never added to the store. On becoming available, the pump zeroes
    /// its buoyant volume, requests a JustPlaced recalculation and marks itself just added, so
    /// flooding is seeded once leaks are known.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (IsOnSubConstructable)
		{
			return;
		}
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.HeliumPumpStore.Add(this);
			_isJustAdded = true;
			FullVolumeProvidingBuoyancy = 0f;
			RecalculationNeeded |= AirPumpRecalcReason.JustPlaced;
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.HeliumPumpStore.Remove(this);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Helium Pump"), _locFile.Get("SpecialDescription", "Pumps water and air out of water/air tight spaces to increase buoyancy"));
		tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_VolUnderwater", "Volume underwater: {0} cubic metres", new object[]{Rounding.R0(_fullRealUnderwaterVolumeEstimate)})), Position.FullWidth);
	}

    /// <summary>
    /// While any leak exists, flooding only grows, and it drains at FillRate only when there are
    /// none. E.g. 2 underwater leaks of 3 total over dt = 0.5 add 10 × 0.5 × 2 + 1 × 0.5 × 1 =
    /// 10.5.
    /// </summary>
    protected override void AssessResponse(ISectorTimeStep dt, float f) {
		if (UnderwaterLeaks > 0 || _allLeaks > 0) {
            FloodedVolume += LeakRateUnderwater * dt.DeltaTime * UnderwaterLeaks;
            FloodedVolume += LeakRateOverwater * dt.DeltaTime * AboveWaterLeaks;
        } else {
            FloodedVolume -= FillRate * dt.DeltaTime;
        }

        // Keeps flooding within the current buoyant volume, so it drops to zero once
        // CalculateBuoyancy zeroes that volume outside the medium.
        FloodedVolume = Mathf.Clamp(FloodedVolume, 0, FullVolumeProvidingBuoyancy);

        MainConstruct.PlatformPhysicsRestricted.RequestForce(CreateVehicleForce(f));
    }

	public override void CalculateBuoyancy()
	{
		// Out of the medium, all volumes and leak counts are zeroed, and the next AssessResponse
		// clamps flooding to zero.
		if (!IsInDenseMedium())
		{
			FullVolumeProvidingBuoyancy = 0f;
			_fullRealUnderwaterVolumeEstimate = 0f;
			UnderwaterLeaks = 0;
			_allLeaks = 0;
			return;
		}
		_waterLevelFinder = GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder;
		var positionGlobaliser = new PositionGlobaliser(this.MainConstruct.SafePosition, this.MainConstruct.SafeRotation);
		var allPositions = localPositions.Count;
		var fullUnderwaterPositions = 0f;
		var fullOverwaterPositions = 0f;
		var localPositionUnderwater = Vector3.zero;
		var localPositionOverwaterFull = Vector3.zero;
		// Only the generated subset of indices is visited, and the totals are later multiplied by
		// samples.Step so that each sample stands for Step positions.
		var samples = StepAndOffset.Generate(allPositions, 25);
		int sampleIndex;
		while (samples.While(out sampleIndex))
		{
			var i = localPositions[sampleIndex];
			var altitude = positionGlobaliser.GetAltitude(i);
			var altitudeAboveAirLayer = altitude - HeightOfDenseMedium(i);
            var altitudeAboveWater = altitude - base.HeightOfDenseMedium(i);
			// Each position is treated as a cell one metre tall. Below -0.5 it is fully
			// underwater, and within ±0.5 it is split by depth, e.g. altitudeAboveWater = 0.2 gives 0.3
			// underwater and 0.7 overwater.
			if (altitudeAboveWater < -0.5f)
			{
				fullUnderwaterPositions++;
				localPositionUnderwater += i;
			}
            else if (altitudeAboveWater < 0.5f)
            {
                var underwaterFraction = Mathf.Min(1f, -(altitudeAboveWater - 0.5f));
                fullUnderwaterPositions += underwaterFraction;
                localPositionUnderwater += i * underwaterFraction;

                underwaterFraction = 1 - underwaterFraction;
                fullOverwaterPositions += underwaterFraction;
                localPositionOverwaterFull += i * underwaterFraction;
            }
            else if (altitudeAboveAirLayer < -0.5f)
			{
				var underwaterFraction = Mathf.Min(1f, -(altitudeAboveAirLayer - 0.5f));
				fullOverwaterPositions += underwaterFraction;
				localPositionOverwaterFull += i * underwaterFraction;
			}
            else if (altitudeAboveAirLayer < 0.5f)
            {
	            fullOverwaterPositions++;
	            localPositionOverwaterFull += i;
            }
		}

		// The underwater centroid is weighted by the base force and the overwater centroid by this
		// pump's force, then both are divided by the summed weights. BuoyancyUpForce here still
		// reads the underwater estimate from the previous call, because that estimate is only
		// updated below.
		var locationOfBuoyancy = 0f;
		_localPositionOfBuoyancy = Vector3.zero;
		if (fullUnderwaterPositions > 0f)
		{
			locationOfBuoyancy += base.BuoyancyUpForce;
			_localPositionOfBuoyancy += localPositionUnderwater / fullUnderwaterPositions * base.BuoyancyUpForce;
		}
		if (fullOverwaterPositions > 0f)
		{
			locationOfBuoyancy += BuoyancyUpForce;
			_localPositionOfBuoyancy += localPositionOverwaterFull / fullOverwaterPositions * BuoyancyUpForce;
		}

		if (locationOfBuoyancy > 0)
			_localPositionOfBuoyancy /= locationOfBuoyancy;

		// Slerps toward the construct's LCOM by a weight that falls from 1 at zero sampled
		// positions to 0 at 20. E.g. 5 positions give 0.75, so small or barely submerged volumes
		// act near the centre of mass.
		_localPositionOfBuoyancy = Vector3.Slerp(_localPositionOfBuoyancy,
			MainConstruct.PartPhysicsRestricted.TotalMassInterface.LCOM,
			Mathf.Clamp01(Interp.TwoPoints(new Vector2(0f, 1f), new Vector2(20f, 0f),
				fullUnderwaterPositions + fullOverwaterPositions)));

		// The overwater volume is therefore this value minus the underwater estimate, which is how
		// the tooltips compute it.
		FullVolumeProvidingBuoyancy = (fullOverwaterPositions + fullUnderwaterPositions) * samples.Step;
		_fullRealUnderwaterVolumeEstimate = fullUnderwaterPositions * samples.Step;


		_allLeaks = CountLeaksEverywhere();
        UnderwaterLeaks = CountLeaksUnderwater();

        if (_isJustAdded)
        {
	        // Waiting for RecalculationFinished means the leak counts come from a finished
	        // recalculation, and until then the pump stays marked as just added.
	        if (_isLeaksUpdated)
	        {
		        _isLeaksUpdated = false;
		        _isJustAdded = false;
		        // For pump that just started up and we know the leak state
		        // Either start empty if there are no leaks, or full if there exist them
		        if (_allLeaks > 0)
			        this.FloodedVolume = FullVolumeProvidingBuoyancy;
	        }
        }
	}

	public override void RecalculationFinished()
	{
		base.RecalculationFinished();
		_isLeaksUpdated = true;
	}

	/// <summary>
	/// Sums the entry counts of the rear, front, left, right and down leak dictionaries.
	/// </summary>
	public int CountLeaksEverywhere()
    {
	    var count = 0;
	    foreach (var keyValuePair in rearLeaks.myDictionary)
            count += keyValuePair.Value.Count;

	    foreach (var keyValuePair in frontLeaks.myDictionary)
            count += keyValuePair.Value.Count;

	    foreach (var keyValuePair in leftLeaks.myDictionary)
            count += keyValuePair.Value.Count;

        foreach (var keyValuePair in rightLeaks.myDictionary)
            count += keyValuePair.Value.Count;

        foreach (var keyValuePair in downLeaks.myDictionary)
            count += keyValuePair.Value.Count;
	    return count;
    }

    /// <summary>
    /// Underwater volume is shown times a fixed 1.5, which matches the default water multiplier,
    /// and the bar fills by FloodedFraction.
    /// </summary>
    protected override void DescribeBuoyancyAndFlooding(ProTip tip)
	{
		if (FloodedFraction > 0f)
		{
			tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(_locFile.Format("Tip_BuoyancyFlooded", "Overwater buoyancy is {0} {1}, underwater is {2} {3} <!but {4} {5} is flooded!>.", new object[]{Rounding.R0(FullVolumeProvidingBuoyancy - _fullRealUnderwaterVolumeEstimate), "m³", Rounding.R0(_fullRealUnderwaterVolumeEstimate * 1.5f), "m³", Rounding.R0(FloodedVolume), "m³"}), FloodedFraction, false), Position.FullWidth);
			return;
		}
		tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(_locFile.Format("Tip_Buoyancy", "Overwater buoyancy is {0} {1}, underwater is {2} {3}", new object[]{Rounding.R0(FullVolumeProvidingBuoyancy - _fullRealUnderwaterVolumeEstimate), "m³", Rounding.R0(_fullRealUnderwaterVolumeEstimate * 1.5f), "m³"}), FloodedFraction, false), Position.FullWidth);
	}

	/// <summary>
	/// Reports the raw position count as cubic metres, not scaled by sampling.
	/// </summary>
	protected override void DescribeVolumeAndLeaks(ProTipSegment_LinesOfText text)
	{
		if (UnderwaterLeaks > 0 || AboveWaterLeaks > 0)
		{
			text.AddExtraLine(_locFile.Format("String_Breached", "Volume ({0} cubic metres) is breached with {1} underwater leaks and {2} overwater leaks", new object[]{localPositions.Count, UnderwaterLeaks, AboveWaterLeaks}));
			return;
		}
		text.AddExtraLine(_locFile.Format("String_NotBreached", "Volume ({0} cubic metres) is not breached.", new object[]{localPositions.Count}));
	}

	protected override void DescribeLeakVisualisation(ProTipSegment_LinesOfText text)
	{
		text.AddExtraLine(_locFile.Get("String_RedBoxes", "Leaks positions are currently being shown with red boxes. If any are present they will leak helium."));
	}

	/// <summary>
	/// Built from a new BlockTechInfo rather than the base one, using the fixed 1.5 factor and the
	/// static rates.
	/// </summary>
	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo_BuoyancyPer", "Buoyancy of {0} per {1} below water and {2} per {3} above water", new object[]{StaticPhysics.buoyancyUpForce * 1.5f, "m³", StaticPhysics.buoyancyUpForce, "m³"})).AddStatement(_locFile.Format("TechInfo_Leaking", "Leaks at {0}{1} per second per hole above water and {2}{3} per second per hole underwater and refills at {4}{5} per second when no leaks exist.", new object[]{LeakRateOverwater, "m³", LeakRateUnderwater, "m³", FillRate, "m³"})).AddStatement(_locFile.Get("TechInfo_Redundancy", "Interaction allows the reduction of buoyancy- also controllable via <<Automatic Control Block>> and <<Complex Controller>>"));
	}
}
