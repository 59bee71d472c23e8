/*
 * Builds the warp drive tooltips: AppendRodTip fills a ProTip with stabilization, energy,
 * efficiency, charge and range lines for one controller, and AppendStabilizationTip shows how
 * stabilizers shorten its stabilization time. Both read the controller's local axes through
 * GetRodDirection, GetSideStabilization and GetUpDownStabilization to choose which per-axis
 * lengths and stabilizer totals apply. AppendRodTip first calls AppendLongestDriveTooltip, which
 * scans the warp controllers on the main construct facing the same way, may add a bar for a
 * slower-stabilizing other drive, and returns the summed distance and longest stabilization time
 * used by later lines. All text goes through one localisation file loaded in the static
 * constructor, and both tips end by setting the Q-key system hint.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class WarpSharedUiHelper
{
    /// <summary>
    /// Loaded once in the static constructor, before any helper method runs.
    /// </summary>
    public static ILocFile _locFile;
    static WarpSharedUiHelper()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("WarpDrives_UIBuilder");
    }

    /// <summary>
    /// Lines are added in a fixed top-to-bottom order; the out values from
    /// AppendLongestDriveTooltip are gathered first because they decide whether this drive's own
    /// stabilization bar and the group distance line appear.
    /// </summary>
    public static void AppendRodTip(ProTip tip, WarpDriveController controller)
    {
        float groupMaxDistance;
        float maxStabilizationTime;
        AppendLongestDriveTooltip(tip, controller, out groupMaxDistance, out maxStabilizationTime);
        float vehicleLength;
        var directionLabel = GetRodDirection(controller, out vehicleLength);
        // Equality holds unless another same-direction drive stabilizes strictly longer, since the
        // group maximum starts at this drive's time; in that case the other drive's bar, already
        // added, stands in for this one.
        if (maxStabilizationTime == controller.StabilizationTime)
        {
            float sinceLastWarp = controller.LastWarpTime.Since;
            float stabilizationTime = controller.StabilizationTime;
            var stabilizationText = _locFile.Get("Tip_WarpReady", "Ready to warp");
            // Until the stabilization time has passed since the last warp the bar shows
            // elapsed/total seconds, filled by the clamped ratio; for example 6s of 24s fills a
            // quarter.
            if (sinceLastWarp < stabilizationTime)
            {
                stabilizationText = _locFile.Format("Tip_WarpStabilizationTime", "Stabilizing: {0}/{1}s", Rounding.R1(sinceLastWarp), Rounding.R1(stabilizationTime));
            }
            tip.Add(Position.LeftHandSide, new ProTipSegment_BarWithTextOnIt(WarpDriveConstants.TooltipBarWidth, stabilizationText, UnityEngine.Mathf.Clamp01(sinceLastWarp / stabilizationTime)));
        }
        // Energy bar fill is Energy/MaxEnergy clamped to 0..1, while the text shows both values
        // rounded and shortened by ToLargeReadable.
        tip.Add(Position.LeftHandSide, new ProTipSegment_BarWithTextOnIt(WarpDriveConstants.TooltipBarWidth, _locFile.Format("Tip_WarpEnergy", "Warp energy: {0}/{1}", Rounding.R0(controller.Energy).ToLargeReadable(), Rounding.R0(controller.MaxEnergy).ToLargeReadable()), UnityEngine.Mathf.Clamp01(controller.Energy / controller.MaxEnergy)));
        // Left text shows efficiency as a percentage; right text compares rod length with the
        // vehicle's length along the warp axis, as returned by GetRodDirection.
        tip.Add(Position.LeftHandSide, new ProTipSegment_BarWithDoubleTextOnIt(WarpDriveConstants.TooltipBarWidth, _locFile.Format("Tip_WarpEfficiency", "Efficiency: {0}%", Rounding.R0(controller.Efficiency * 100f)), _locFile.Format("Tip_RodLength", "(Rod/vehicle: {0}m/{1}m)", Rounding.R0(controller.RodLength), Rounding.R0(vehicleLength)), UnityEngine.Mathf.Clamp01(controller.Efficiency), 0.55f));
        // Effective charge rate; when it is zero or negative the rate, target distance and charge
        // time lines are all left out.
        float chargeRate = controller.EnergyPerSec * controller.Efficiency;
        if (chargeRate > 0f)
        {
            // Target distance is capped by MaxDistance so the estimate never uses more than the
            // drive can reach.
            float targetDistance = UnityEngine.Mathf.Min(controller.MaxDistance, controller.Data.TargetDistance);
            // Energy needed is mass times distance over DistancePerEnergy, divided by the rate:
            // mass 1000, 400m and rate 200 give 1000*400/(200*200) = 10s.
            float chargeTime = (controller.TotalMass * targetDistance) / (WarpDriveConstants.DistancePerEnergy * chargeRate);
            string tipTitle = _locFile.Get("Tip_TargetDistance", "Target distance:");
            tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_WarpPerSec", "Warp energy/s:"), $"{Rounding.R0(chargeRate)}"));
            tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, tipTitle, $"{Rounding.R0(targetDistance)}m"));
            tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_FullChargeTime", "Charge time:"), $"{Rounding.R1(chargeTime)}s"));
        }
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_StabilizationTime", "Stabilization time:"), $"{Rounding.R1(controller.StabilizationTime)}s"));
        if (controller.TotalMass != float.MaxValue) // Hack to determine whether our mass query has not been answered yet
        {
            tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_ConstructWeight", "Vehicle mass:"), $"{Rounding.R0(controller.TotalMass).ToLargeReadable()}"));
        }
        // The summed distance counts every same-direction drive in the store, so this line appears
        // only when it differs from this drive's own maximum.
        if (groupMaxDistance != controller.CurrentMaxDistance)
        {
            tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_MaxDistanceAllControllers", "Maximum distance (all warp drives):"), $"{Rounding.R0(groupMaxDistance)}m"));
        }
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_MaxDistance", "Maximum distance:"), $"{Rounding.R0(controller.CurrentMaxDistance)}m"));
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_WarpDirection", "Warp direction:"), directionLabel));
        // Detection range is listed only above 10m, shown with a leading plus.
        if (controller.DetectionSignature > 10f)
        {
            tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_WarpDetection", "IR/sonar detection range:"), $"+{Rounding.R0(controller.DetectionSignature)}m"));
        }
        AppendQMenuTip(tip);
    }

    /// <summary>
    /// Starts with the selected drive's time as the maximum so only a strictly longer other drive
    /// is picked; maxDistance starts at zero and sums CurrentMaxDistance over every drive whose
    /// LocalForward matches, the selected drive included when it is in the store.
    /// </summary>
    protected static void AppendLongestDriveTooltip(ProTip tip, WarpDriveController selectedController, out float maxDistance, out float maxStabilizationTime)
    {
        maxDistance = 0.0f;
        maxStabilizationTime = selectedController.StabilizationTime;
        WarpDriveController longestStabilizingController = selectedController;
        List<WarpDriveController> drives = selectedController.MainConstruct.iBlockTypeStorage.WarpControllerStore.Blocks;
        for (int i = 0; i < drives.Count; i++)
        {
            WarpDriveController drive = drives[i];
            // Drives with a different LocalForward contribute to neither total.
            if (drive.LocalForward != selectedController.LocalForward) continue;
            maxDistance += drive.CurrentMaxDistance;
            if (drive.StabilizationTime > maxStabilizationTime && drive != selectedController)
            {
                maxStabilizationTime = drive.StabilizationTime;
                longestStabilizingController = drive;
            }
        }
        // Done so that selectedController is not shown twice!
        if (longestStabilizingController != selectedController)
        {
            // Only a different drive gets a bar here; its ready text names the shared direction,
            // and its waiting text shows that drive's elapsed and total seconds.
            float vehicleLength;
            var directionLabel = GetRodDirection(longestStabilizingController, out vehicleLength);
            float sinceLastWarp = longestStabilizingController.LastWarpTime.Since;
            float stabilizationTime = longestStabilizingController.StabilizationTime;
            var barText = _locFile.Format("Tip_AllWarpReady", "All {0} controllers ready to warp", directionLabel);
            if (sinceLastWarp < stabilizationTime)
            {
                barText = _locFile.Format("Tip_OtherControllerWarpStabilizationTime", "Waiting for other controllers: {0}/{1}s", Rounding.R1(sinceLastWarp), Rounding.R1(stabilizationTime));
            }
            tip.Add(Position.LeftHandSide, new ProTipSegment_BarWithTextOnIt(WarpDriveConstants.TooltipBarWidth, barText, UnityEngine.Mathf.Clamp01(sinceLastWarp / stabilizationTime)));
        }
    }

    /// <summary>
    /// Shows the axes chosen by LocalRight and LocalUp, each as a bar filled by stabilizers/length
    /// clamped to 0..1, followed by the base time and the reductions computed here for each axis.
    /// </summary>
    public static void AppendStabilizationTip(ProTip tip, WarpDriveController controller)
    {
        float vehicleLength;
        var directionLabel = GetRodDirection(controller, out vehicleLength);
        float width;
        float sideStabilizers;
        var sideStabilization = GetSideStabilization(controller, out width, out sideStabilizers);
        float height;
        float upDownStabilizers;
        var upDownStabilization = GetUpDownStabilization(controller, out height, out upDownStabilizers);
        tip.Add(Position.LeftHandSide, new ProTipSegment_BarWithDoubleTextOnIt(WarpDriveConstants.TooltipBarWidth, sideStabilization + _locFile.Format("Tip_Stabilization", " stab: {0}%", Rounding.R1(100f * UnityEngine.Mathf.Clamp01(sideStabilizers / width))), _locFile.Format("Tip_StabWidth", "width: {0}/{1}m", Rounding.R0(sideStabilizers), Rounding.R0(width)), UnityEngine.Mathf.Clamp01(sideStabilizers / width), 0.5f));
        tip.Add(Position.LeftHandSide, new ProTipSegment_BarWithDoubleTextOnIt(WarpDriveConstants.TooltipBarWidth, upDownStabilization + _locFile.Format("Tip_Stabilization", " stab: {0}%", Rounding.R1(100f * UnityEngine.Mathf.Clamp01(upDownStabilizers / height))), _locFile.Format("Tip_StabHeight", "height: {0}/{1}m", Rounding.R0(upDownStabilizers), Rounding.R0(height)), UnityEngine.Mathf.Clamp01(upDownStabilizers / height), 0.5f));
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_StabilizationTime", "Stabilization time:"), $"{Rounding.R1(controller.StabilizationTime)}s"));
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_BaseStabilizationTime", "Base stabilizations time:"), $"{Rounding.R0(WarpDriveConstants.MaxStabilizationTime)}s"));
        string tipTitle = _locFile.Get("Tip_StabilizationTimeReduction", " stabilizer reduction:");
        string sideReductionTitle = sideStabilization + tipTitle;
        string upDownReductionTitle = upDownStabilization + tipTitle;
        // Each axis can cut up to StabilizationTimeDiff seconds in proportion to coverage: 30
        // stabilizers over a 40m width gives 15*0.75 = 11.25, shown through Rounding.R1.
        float sideReduction = WarpDriveConstants.StabilizationTimeDiff * UnityEngine.Mathf.Clamp01(sideStabilizers / width);
        float upDownReduction = WarpDriveConstants.StabilizationTimeDiff * UnityEngine.Mathf.Clamp01(upDownStabilizers / height);
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, sideReductionTitle, $"-{Rounding.R1(sideReduction)}s"));
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, upDownReductionTitle, $"-{Rounding.R1(upDownReduction)}s"));
        tip.Add(Position.LeftHandSide, new ProTipSegment_TextWithValue(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_WarpDirection", "Warp direction:"), directionLabel));
        AppendQMenuTip(tip);
    }

    /// <summary>
    /// Uses SetSpecial with UniqueTipType.SystemTip instead of Add, so the hint goes into that
    /// special slot rather than the left-hand list.
    /// </summary>
    private static void AppendQMenuTip(ProTip tip)
    {
        tip.SetSpecial(UniqueTipType.SystemTip, new ProTipSegment_TextAdjustableRight(WarpDriveConstants.TooltipWidth, _locFile.Get("Tip_PressQToChange", "Press <<Q>> to change warp drive settings")));
    }

    /// <summary>
    /// Picks the first nonzero component of LocalForward in x, y, z order and its sign; length gets
    /// the matching XLength, YLength or ZLength. A zero vector falls through to Backwards with
    /// ZLength.
    /// </summary>
    private static string GetRodDirection(WarpDriveController controller, out float length)
    {
        if (controller.LocalForward.x > 0)
        {
            length = controller.XLength;
            return _locFile.Get("WarpDrives_Right", "Right");
        }
        if (controller.LocalForward.x < 0)
        {
            length = controller.XLength;
            return _locFile.Get("WarpDrives_Left", "Left");
        }
        if (controller.LocalForward.y > 0)
        {
            length = controller.YLength;
            return _locFile.Get("WarpDrives_Up", "Up");
        }
        if (controller.LocalForward.y < 0)
        {
            length = controller.YLength;
            return _locFile.Get("WarpDrives_Down", "Down");
        }
        if (controller.LocalForward.z > 0)
        {
            length = controller.ZLength;
            return _locFile.Get("WarpDrives_Forward", "Forward");
        }
        length = controller.ZLength;
        return _locFile.Get("WarpDrives_Backwards", "Backwards");
    }

    /// <summary>
    /// Any nonzero x component of LocalRight selects that axis, then any nonzero y, else z; the
    /// label names the axis pair, and width and stabilizers get that axis's length and stabilizer
    /// total.
    /// </summary>
    private static string GetSideStabilization(WarpDriveController controller, out float width, out float stabilizers)
    {
        if (controller.LocalRight.x != 0)
        {
            width = controller.XLength;
            stabilizers = controller.XStabilizers;
            return _locFile.Get("WarpDrives_LeftRight", "Left/right");
        }
        if (controller.LocalRight.y != 0)
        {
            width = controller.YLength;
            stabilizers = controller.YStabilizers;
            return _locFile.Get("WarpDrives_UpDown", "Up/down");
        }
        width = controller.ZLength;
        stabilizers = controller.ZStabilizers;
        return _locFile.Get("WarpDrives_ForwardBackward", "Forward/backwards");
    }

    /// <summary>
    /// Same axis choice as GetSideStabilization but driven by LocalUp, giving the height and
    /// stabilizers shown on the second bar.
    /// </summary>
    private static string GetUpDownStabilization(WarpDriveController controller, out float height, out float stabilizers)
    {
        if (controller.LocalUp.x != 0)
        {
            height = controller.XLength;
            stabilizers = controller.XStabilizers;
            return _locFile.Get("WarpDrives_LeftRight", "Left/right");
        }
        if (controller.LocalUp.y != 0)
        {
            height = controller.YLength;
            stabilizers = controller.YStabilizers;
            return _locFile.Get("WarpDrives_UpDown", "Up/down");
        }
        height = controller.ZLength;
        stabilizers = controller.ZStabilizers;
        return _locFile.Get("WarpDrives_ForwardBackward", "Forward/backwards");
    }
}
