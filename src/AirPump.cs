/*
 * Models a pump that keeps a set of enclosed cells dry, turns how much of that space sits
 * underwater into an upward force, and tracks flooding through leaks. Code outside this class
 * fills the cell list, bounds and leak maps through the Add and Set methods.
 * ResetBeforeRecalculation clears them beforehand and RecalculationFinished clears the flag
 * afterwards. CalculateBuoyancy samples the cells against the local water level to get a submerged
 * volume and its centre, then counts underwater leaks. AssessResponse then moves FloodedVolume up
 * or down by those leaks and requests a force from CreateVehicleForce, scaled by the control
 * fraction. Tooltip, status and editor code read this same state.
 */
using UnityEngine;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Core.Id;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.SeaSurface;

public class AirPump : BlockWithControlAndGovernedVariable {

    /// <summary>
    /// One static localisation file is shared by every pump for all error, tooltip and UI strings.
    /// </summary>
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("Water_AirPump");

    /// <summary>
    /// This is the weighted mean local position of the submerged cells, set in CalculateBuoyancy
    /// and used as the point where the lift force acts.
    /// </summary>
    public Vector3 _localPositionOfBuoyancy;

    /// <summary>
    /// This is assigned only inside CalculateBuoyancy's in-water branch. HeightOfDenseMedium and
    /// CountLeaksUnderwater dereference it, so they depend on that branch having run first.
    /// </summary>
    protected ILocalWaterLevelFinder _waterLevelFinder = null;

    private MBuild_Ftd _options;

    /// <summary>
    /// CheckStatus compares this against the number of stored cells, not against the submerged
    /// volume.
    /// </summary>
    private const int MAX_VOLUME_BEFORE_WARNING = 3500;

    public float FloodedVolume { get; protected set; } = 0;

    public float FullVolumeProvidingBuoyancy { get; protected set; } = 0;

    /// <summary>
    /// With 25 flooded out of 100, this gives 0.25. The zero check returns 0 instead of dividing by
    /// zero when nothing is submerged.
    /// </summary>
    public float FloodedFraction {
        get {
            return FullVolumeProvidingBuoyancy == 0 ? 0 : FloodedVolume / FullVolumeProvidingBuoyancy;
        }
    }
    /// <summary>
    /// This counts distinct leak cells that lie more than half a unit below the water surface, as
    /// found by CountLeaksUnderwater.
    /// </summary>
    public int UnderwaterLeaks { get; protected set; }

    /// <summary>
    /// The bounds start inverted, minimum 1000 and maximum -1000, so the first
    /// AddLocalPositionUpdateMinMax call overwrites all six of them.
    /// </summary>
    public int mx = 1000;
    public int Mx = -1000;
    public int mz = 1000;
    public int Mz = -1000;
    public int my = 1000;
    public int My = -1000;

    /// <summary>
    /// LeakRate is the volume gained per second per underwater leak, and FillRate is the volume
    /// drained per second when there are no leaks.
    /// </summary>
    private static float LeakRate = 5;
    private static float FillRate = 50;

    /// <summary>
    /// This virtual hook gives the surface height over a cell. It needs _waterLevelFinder to have
    /// been set by CalculateBuoyancy.
    /// </summary>
    protected virtual float HeightOfDenseMedium(Vector3i  lp) {
        return _waterLevelFinder.GetWaterLevel(lp);
    }

    public virtual bool IsInDenseMedium() {
        return MainConstruct.IsPossiblyInWater;
    }


    /// <summary>
    /// These are the integer local coordinates of the cells that make up this pump's air volume.
    /// </summary>
    public List<Vector3i> localPositions { get; } = new List<Vector3i>();

    /// <summary>
    /// These are adjacent pumps. AddNeighbourPump never adds the pump itself, and the set ignores
    /// repeated adds.
    /// </summary>
    private HashSet<AirPump> _neighbours { get; } = new HashSet<AirPump>();

    /// <summary>
    /// Each map holds an outer key, an inner key and a value, and their axes differ by face. Rear
    /// and front are keyed x then y with value z. Left and right are keyed z then y with value x.
    /// Down is keyed z then x with value y.
    /// </summary>
    public TwoDDictionaryTwoD<int> 
        rearLeaks = new TwoDDictionaryTwoD<int>(),
        frontLeaks = new TwoDDictionaryTwoD<int>(),
        leftLeaks = new TwoDDictionaryTwoD<int>(),
        rightLeaks = new TwoDDictionaryTwoD<int>(),
        downLeaks = new TwoDDictionaryTwoD<int>();

    /// <summary>
    /// This is a set of flags: callers OR reasons in, and RecalculationFinished resets it to None.
    /// </summary>
    public AirPumpRecalcReason RecalculationNeeded { get; set; } = AirPumpRecalcReason.None;

    public virtual float BuoyancyUpForce => StaticPhysics.buoyancyUpForce;

    public override void BlockStart() {
        base.BlockStart();
        // A new pump rests at full strength (1), and its response cannot go below 0.
        Responder.GovernedValue.AlterDefault(1f);
        Responder.Min = 0f;
        // Flagging JustPlaced makes sure a fresh pump gets its volume computed.
        RecalculationNeeded |= AirPumpRecalcReason.JustPlaced;
        _options = ProfileManager.Instance.GetModule<MBuild_Ftd>();
    }

    public override void SetParameters1(Vector4 v)
    {
        // The w component acts as a switch: only when it equals 1 is z applied as the resting
        // strength.
        if (v.w == 1f)
        {
            Responder.GovernedValue.Us = v.z;
        }
    }

    protected override void RunControl(StimulusDirection direction)
    {
        if (direction == StimulusDirection.Inreased)
        {
            var c = Responder.GovernedValue;
            // The ramp is 0.4 per second, so a 0.02 s step adds 0.008. Nothing here clamps the
            // result.
            c.Us = c.Us + 0.4f * GameTimer.Instance.FixedDeltaTimeCache;
        }
        else if (direction == StimulusDirection.Decreased)
        {
            var c = Responder.GovernedValue; 
            c.Us = c.Us - 0.4f * GameTimer.Instance.FixedDeltaTimeCache;
        }
    }

    private HashSet<Vector3> _leakPositions = new HashSet<Vector3>();

    public override void CheckStatus(IStatusUpdate updater) {
        base.CheckStatus(updater);

        if (UnderwaterLeaks > 0)
            updater.FlagError(this, _locFile.Get("Error_PumpLeaking", "Pump is leaking"));

        if (!IsTurnedOn()) {
            if (IsDisabledBySettings()) {
                updater.FlagWarning(this, _locFile.Get("Warning_PumpDisabled", "Configured in settings to disable pumps when vehicle is frozen"));
            } else {
                updater.FlagWarning(this, _locFile.Get("Error_PumpOff", "Pump is off"));
            }
        }

        // Fewer than two cells is reported as having no usable volume.
        if (!(localPositions.Count > 1))
            updater.FlagError(this, _locFile.Get("Error_NoAvailVolume", "No available volume (probably a duplicated pump)"));

        if (localPositions.Count > MAX_VOLUME_BEFORE_WARNING)
            updater.FlagWarning(this, _locFile.Format("Warning_VolumeGreaterThan", "Volume greater than {0}", MAX_VOLUME_BEFORE_WARNING.ToString()));

    }

    public void AddNeighbourPump(AirPump other) {
        if (other != this) {
            _neighbours.Add(other);
        }
    }

    public override void PrepForDelete() {
        base.PrepForDelete();
        // Neighbour, cell and leak data are dropped so a deleted pump keeps no references or stale
        // geometry.
        _neighbours.Clear();
        localPositions.Clear();

        rearLeaks.Clear();
        frontLeaks.Clear();
        downLeaks.Clear();
        leftLeaks.Clear();
        rightLeaks.Clear();
    }

    public bool HasNeighbour(AirPump other) {
        return _neighbours.Contains(other);
    }

    public void AddLocalPosition(Vector3i LP) {
        localPositions.Add(LP); 
    }

    public void AddLocalPositionUpdateMinMax(int x, int y, int z) {
        localPositions.Add(new Vector3i(x, y, z));
        mx = Mathf.Min(mx, x);
        my = Mathf.Min(my, y);
        mz = Mathf.Min(mz, z);
        Mx = Mathf.Max(Mx, x);
        My = Mathf.Max(My, y);
        Mz = Mathf.Max(Mz, z);
    }

    public void RemoveLocalPosition(Vector3i LP) {
        if (localPositions.Contains(LP)) {
            localPositions.Remove(LP);
        }
    }

    public virtual void RecalculationFinished() {
        RecalculationNeeded = AirPumpRecalcReason.None;
        // If the last stored cell is the origin cell, it is removed after recalculation.
        if (localPositions.Count > 0 && localPositions[localPositions.Count - 1] == Vector3i.zero) {
            localPositions.RemoveAt(localPositions.Count - 1);
        }
    }

    public void ResetBeforeRecalculation() {

        rearLeaks.ClearLowestLevel();
        frontLeaks.ClearLowestLevel();
        rightLeaks.ClearLowestLevel();
        leftLeaks.ClearLowestLevel();
        downLeaks.ClearLowestLevel();

        localPositions.Clear();

        // Only live neighbours that also list this pump are flagged, so the pairs rebuild
        // together.
        foreach (var n in _neighbours) {
            if (n?.IsAlive == true && n.HasNeighbour(this)) {
                n.RecalculationNeeded |= AirPumpRecalcReason.NeighbourTrigger;
            }
        }

        // The set is cleared after the loop, because changing a HashSet while a foreach runs over
        // it throws.
        _neighbours.Clear();
    }

    public virtual void CalculateBuoyancy() {
        // Out of water, volume and leaks drop to zero, but FloodedVolume and the buoyancy centre
        // keep their last values.
        if (!IsInDenseMedium()) {
            FullVolumeProvidingBuoyancy = 0;
            UnderwaterLeaks = 0;
        }
        else {
            _waterLevelFinder = GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder;
            var pg = new PositionGlobaliser(MainConstruct.SafePosition, MainConstruct.SafeRotation);
            var totalVol = 0f;
            var lpOfBuoyancy = Vector3.zero;

            // Only some indices are visited. The summed volume is multiplied by ind.Step
            // afterwards, so each visited cell stands for Step cells.
            var ind = StepAndOffset.Generate(localPositions.Count, 25);
            for (; ind.While(out var i);) {
                var localPos = localPositions[i];
                // A negative delta means the cell centre is below the surface. Cells count as one
                // unit tall, spanning delta ±0.5.
                var delta = pg.GetAltitude(localPos) - HeightOfDenseMedium(localPos);

                // above water
                if (delta > 0.5f)
                    continue;

                // below water
                if (delta < -0.5f) {
                    totalVol += 1;
                    lpOfBuoyancy += localPos;
                }

                // edge case
                else if (delta < 0.5f) {
                    // This partial cell counts the part below water. For delta 0.2, bit is min(1,
                    // 0.3) = 0.3; for delta exactly -0.5, it is the full 1.
                    var bit = Mathf.Min(1, -(delta - 0.5f));
                    totalVol += bit;
                    lpOfBuoyancy += localPos * bit;
                }
            }

            if (totalVol > 0) {
                // A full cell at (0,0,0) and a half cell at (2,0,0) give (1,0,0) / 1.5, so the
                // centre is pulled toward the full cell.
                _localPositionOfBuoyancy = lpOfBuoyancy / totalVol;
            }
            else {
                _localPositionOfBuoyancy = Vector3.zero;
            }

            // The scaling comes after the centre is computed, so the centre is a mean of the
            // sampled cells only.
            totalVol *= ind.Step;

            if (!IsOnSubConstructable) {
                // For pumps on the main construct, the centre is blended toward the construct's
                // centre of mass. The Lerp weight comes from Interp.TwoPointsClamped over totalVol
                // between 0 and 20, with end values 1 and 0.
                _localPositionOfBuoyancy = Vector3.Lerp(_localPositionOfBuoyancy, MainConstruct.PartPhysicsRestricted.TotalMassInterface.LCOM, Interp.TwoPointsClamped(0f, 20f, 1f, 0f, totalVol));
            }

            FullVolumeProvidingBuoyancy = totalVol;
            // Leaks are counted here because the water level finder was just set above.
            UnderwaterLeaks = CountLeaksUnderwater();
        }
    }

    protected int CountLeaksUnderwater() {
        var pg = new PositionGlobaliser(MainConstruct.SafePosition, MainConstruct.SafeRotation);

        // The shared set stops a cell recorded in two face maps from being counted twice.
        _leakPositions.Clear();

        var count = 0;

        foreach (var lk1 in rearLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                if (!_leakPositions.Add(new Vector3(x, y, lk)))
                    continue;
                // A leak counts only below the surface minus 0.5. With water at 10, an altitude of
                // 9.4 counts and 9.6 does not.
                if (pg.GetAltitude(x, y, lk) < _waterLevelFinder.GetWaterLevel(x, lk) - 0.5f)
                    count += 1;
            }
        }

        foreach (var lk1 in frontLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                if (!_leakPositions.Add(new Vector3(x, y, lk)))
                    continue;
                if (pg.GetAltitude(x, y, lk) < _waterLevelFinder.GetWaterLevel(x, lk) - 0.5f)
                    count += 1;
            }
        }

        // Left and right maps store z as the outer key, so the position is rebuilt as (value,
        // inner, outer).
        foreach (var lk1 in leftLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                if (!_leakPositions.Add(new Vector3(lk, y, x)))
                    continue;
                if (pg.GetAltitude(lk, y, x) < _waterLevelFinder.GetWaterLevel(lk, x) - 0.5f)
                    count += 1;
            }
        }

        foreach (var lk1 in rightLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                if (!_leakPositions.Add(new Vector3(lk, y, x)))
                    continue;
                if (pg.GetAltitude(lk, y, x) < _waterLevelFinder.GetWaterLevel(lk, x) - 0.5f)
                    count += 1;
            }
        }

        // The down map stores z then x with y as the value, so the position is (inner, value,
        // outer), and the water level is read at (x, z).
        foreach (var lk1 in downLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                if (!_leakPositions.Add(new Vector3(y, lk, x)))
                    continue;
                if (pg.GetAltitude(y, lk, x) < _waterLevelFinder.GetWaterLevel(y, x) - 0.5f)
                    count += 1;
            }
        }

        return count;
    }

    /// <summary>
    /// Every recorded leak, above or below water, is drawn as a small red square. The tooltip
    /// builder calls this so leaks appear while the tip is built.
    /// </summary>
    private void DrawLeaks() {
        IVectorLineWrapper line = VectorLines.i.Current;
        foreach (var lk1 in rearLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                line.Square(MainConstruct.SafeLocalToGlobal(new Vector3(x, y, lk)), 0.05f, Color.red, 3); 
            }
        }
        
        foreach (var lk1 in frontLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                line.Square(MainConstruct.SafeLocalToGlobal(new Vector3(x, y, lk)), 0.05f, Color.red, 3);
            }
        }

        foreach (var lk1 in leftLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                line.Square(MainConstruct.SafeLocalToGlobal(new Vector3(lk, y, x)), 0.05f, Color.red, 3); 
            }
        }

        foreach (var lk1 in rightLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                line.Square(MainConstruct.SafeLocalToGlobal(new Vector3(lk, y, x)), 0.05f, Color.red, 3);
            }
        }

        foreach (var lk1 in downLeaks.myDictionary) {
            var x = lk1.Key;
            foreach (var z in lk1.Value) {
                var y = z.Key;
                var lk = z.Value;
                line.Square(MainConstruct.SafeLocalToGlobal(new Vector3(y, lk, x)), 0.05f, Color.red, 3);
            }
        }
    }

    public void UpdateMaxMinForRenderingOfWaterPlane(ref Vector3 m, ref Vector3 M) {
        // Only pumps with no underwater leaks and more than three cells widen the caller's running
        // bounds, which are passed by ref across pumps.
        if (UnderwaterLeaks == 0 && localPositions.Count > 3) {
            m.x = Mathf.Min(mx, m.x);
            m.y = Mathf.Min(my, m.y);
            m.z = Mathf.Min(mz, m.z);
            M.x = Mathf.Max(Mx, M.x);
            M.y = Mathf.Max(My, M.y);
            M.z = Mathf.Max(Mz, M.z);
        }
    }

    /// <summary>
    /// The parameters shadow the fields, so this. is needed to assign them.
    /// </summary>
    public void SetMinMaxLocalPositions(int mx, int my, int mz, int Mx, int My, int Mz) {
        this.mx = mx;
        this.my = my;
        this.mz = mz;
        this.Mx = Mx;
        this.My = My;
        this.Mz = Mz;
    }

    /// <summary>
    /// With 2 leaks and dt 0.1, FloodedVolume grows by 5 × 0.1 × 2 = 1. With no leaks, it shrinks
    /// by 5 in the same step.
    /// </summary>
    protected override void AssessResponse(ISectorTimeStep dt, float f) {
        if (UnderwaterLeaks > 0) {
            // assume reserved air volume is larger than possible flood volume
            FloodedVolume += LeakRate * dt.DeltaTime * UnderwaterLeaks;
        } else {
            FloodedVolume -= FillRate * dt.DeltaTime;
        }
        // The clamp keeps flooding between 0 and the current submerged volume, which can shrink as
        // the vehicle rises.
        FloodedVolume = Mathf.Clamp(FloodedVolume, 0, FullVolumeProvidingBuoyancy);

        IVehicleForce f2 = CreateVehicleForce(f);
        if (f2 != null)
            MainConstruct.PlatformPhysicsRestricted.RequestForce(f2);
    }

    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);

        // Only main-construct pumps join the construct's pump store. Pumps on sub-constructs are
        // never added or removed here.
        if (!IsOnSubConstructable) {
            if (change.IsAvailableToConstruct) {
                MainConstruct.iBlockTypeStorage.AirPumpStore.Add(this);
            } else if (change.IsLostToConstructOrConstructLost) {
                MainConstruct.iBlockTypeStorage.AirPumpStore.Remove(this);
            }
        }

        if (change.IsRepaired) {
            FullVolumeProvidingBuoyancy = 0;
            RecalculationNeeded |= AirPumpRecalcReason.Repaired;
            // A repaired pump starts fully flooded. The huge value is clamped down to the full
            // volume in AssessResponse and then drains at FillRate.
            FloodedVolume = 1000000;
        }
    }

    public bool IsDisabledBySettings() {
        return MainConstruct.State == enumConstructableState.frozen && _options.FreezeDisablePumps;
    }

    public bool IsTurnedOn() {
        if (IsDisabledBySettings())
            return false;

        // A control value of exactly zero counts as off. Settings-based disabling takes priority.
        return Responder.ControlValueNow != 0;
    }

    public IVehicleForce CreateVehicleForce(float fraction) {
        // With 100 submerged, 30 flooded, a force of 10 per unit and a fraction of 0.5, the lift
        // is 70 × 10 × 0.5 = 350. Flooding beyond full gives zero, not a negative force.
        var upForce = Mathf.Max(0f, FullVolumeProvidingBuoyancy - FloodedVolume) * BuoyancyUpForce * fraction;
        var force = Vector3.up * upForce;
        if (upForce > 0 && ConstructExists) {
            if (IsOnSubConstructable) {
                // Sub-construct pumps convert the buoyancy centre to a global point for the global
                // pool. Main-hull pumps pass the local point to the local pool.
                return ForcePools.Global.Acquire().Initialise(force, LocalPointToGlobalPoint(_localPositionOfBuoyancy), enumForceType.body);
            } else {
                return ForcePools.MainHullLocal.Acquire().Initialise(force, _localPositionOfBuoyancy, enumForceType.body);
            }
        } else {
            // No lift, or a missing construct, gives null, so AssessResponse requests nothing.
            return null;
        }
    }

    protected override void AppendToolTip(ProTip tip) {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Air Pump"), _locFile.Get("SpecialDescription", "Pumps water out of water tight spaces to increase buoyancy"));

        var ptsBuoyancy = new ProTipSegment_LinesOfText(500);
        DescribeVolumeAndLeaks(ptsBuoyancy);
        DescribeLeakVisualisation(ptsBuoyancy);

        tip.Add(ptsBuoyancy);

        DescribeBuoyancyAndFlooding(tip);

        // The fraction bar appears only when the live control value is positive.
        if (Responder.ControlValueNow > 0)
            tip.Add(ProTipSegment_BarWithTextOnIt.FormatToPercent(500, _locFile.Get("Tip_BuoyancyFraction", "Buoyancy fraction set at {0} %"), Responder.ControlValueNow));

        if (_neighbours.Count > 0) {
            tip.Add(new ProTipSegment_Text(500, string.Format("Pump has {0} neighboring pumps (ideally pumps should be separated with no neighbors)", _neighbours.Count)));
        }
        DrawLeaks();
    }

    protected virtual void DescribeBuoyancyAndFlooding(ProTip tip) {
        // The bar fill is the flooded fraction, and the flooded wording is used only when some
        // volume is flooded.
        if (FloodedFraction > 0f)
            tip.Add(new ProTipSegment_BarWithTextOnIt(_locFile.Format("Tip_TotalBuoyancyFlooded", "Total buoyancy (submerged) is {0} {1} <!but {2} {3} is flooded!>.", FullVolumeProvidingBuoyancy.R0(), "m³", FloodedVolume.R0(), "m³"), FloodedFraction, false));
        else
            tip.Add(new ProTipSegment_BarWithTextOnIt(_locFile.Format("Tip_TotalBuoyancy", "Total buoyancy (submerged) is {0} {1}", FullVolumeProvidingBuoyancy.R0(), "m³"), FloodedFraction, false));
    }

    protected virtual void DescribeVolumeAndLeaks(ProTipSegment_LinesOfText text) {
        // The stated volume is the raw cell count, not the submerged or sampled volume.
        if (UnderwaterLeaks > 0)
            text.AddExtraLine(_locFile.Format("Tip_VolumeBreached", "Volume ({0} cubic metres) is breached with {1} leaks", localPositions.Count, UnderwaterLeaks));
        else
            text.AddExtraLine(_locFile.Format("Tip_VolumeNotBreached", "Volume ({0} cubic metres) is not breached.", localPositions.Count));
    }

    protected virtual void DescribeLeakVisualisation(ProTipSegment_LinesOfText text) {
        text.AddExtraLine(_locFile.Get("Tip_LeaksShownWithBoxes", "Leaks positions are currently being shown with red boxes. If these are underwater the pump will leak"));
    }

    public virtual string WindowTitle => _locFile.Get("WindowTitle", "Air pump Editor");

    public override void Secondary(Transform T) {

        // The editor combines the response and advanced control modules with an extra section
        // built by the lambda below.
        var responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, WindowTitle);

        responderUi.RespondingModule
            .Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_AirPumpResponse", "Pump Response")));
        responderUi.ControlModule
            .Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_AirPumpAdvOptions", "Pump Adv. Controller Options")));

        responderUi.AddExtraBuilder(
            window => {
                window.AllScreens[0]
                    .CreateHeader(_locFile.Get("Section_AirPumpFraction", "Pump fraction"),
                        new ToolTip(_locFile.Get("Section_AirPumpFraction_Tip", "Adjust the strength of the pump from 0 (off) to 1 (full potential)."), 200), InsertPosition.Stretch);

                var table = window.AllScreens[0].CreateTableSegment(1, 1);
                table.SqueezeTable = false;

                // The slider's setter writes directly into GovernedValue.Us, the same resting
                // value that RunControl ramps and SetParameters1 sets. Its label shows both that
                // resting value and the live control value.
                table.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(
                    M.m<AdvRespondingModuleVariableGoverner>(0f),
                    M.m<AdvRespondingModuleVariableGoverner>(1f),
                    M.m<AdvRespondingModuleVariableGoverner>(i => i.GovernedValue),
                    M.m<AdvRespondingModuleVariableGoverner>(0.01f),
                    M.m<AdvRespondingModuleVariableGoverner>(0f),
                    Responder,
                    M.m<AdvRespondingModuleVariableGoverner>(i => _locFile.Format("Option_RestingCurrent", "Resting <<pump>> {0}, current <<pump>> {1}", i.GovernedValue.Us.R3(), i.ControlValueNow.R3())),
                    (i, f) => i.GovernedValue.Us = f,
                    toolTip:
                    M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip",  "Set the pump from 0 (off) to 1 (full potential)"), 200)), options: "pump"));
            }
        );

        responderUi.ActivateGui();
    }

    public override BlockTechInfo GetTechInfo() {
        // The leak and fill figures shown here come straight from the static rates, so changing
        // those rates updates this text as well.
        var tech = new BlockTechInfo()
            .AddSpec(_locFile.Get("TechInfo_BuoyancyPerVolume", "Buoyancy per unit volume"), BuoyancyUpForce)
            .AddStatement(_locFile.Format("TechInfo_LeaksPerSecond", "Leaks at {0}{1} per second per hole underwater and refills at {2}{3} per second when no leaks exist.", LeakRate, "m³", FillRate, "m³"))
            .AddStatement(_locFile.Get("TechInfo_InteractionAllowsReduction", "Interaction allows the reduction of buoyancy- also controllable via <<Automatic Control Block>> and <<Complex Controller>>"));
        return tech;
    }

}
