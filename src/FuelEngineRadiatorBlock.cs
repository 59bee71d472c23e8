/*
 * Radiator part for a fuel engine. On each item set it reads its cooling surface from the item's
 * "Surface" variable, and during each feeler pass it adds that surface to its engine node, which
 * shares the resulting cooling among all of its cylinders. Its tooltip shows the node's current
 * and stable cylinder temperatures, how many cylinders never settle, and the total cooling and the
 * cooling per cylinder.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

public class FuelEngineRadiatorBlock : FuelEngineComponent
{
    public static readonly ILocFile _locFile;

    protected override int ConnectionType
    {
        get
        {
            // Connection type 8 identifies radiators when parts connect.
            return 8;
        }
    }

    public float CoolingSurface { get; private set; }

    static FuelEngineRadiatorBlock()
    {
        FuelEngineRadiatorBlock._locFile = Loc.GetFile("FuelEngines_Radiator");
    }

    public override void ItemSet()
    {
        base.ItemSet();
        // An item with no "Surface" variable gets 0 surface and so cools nothing.
        CoolingSurface = item.Code.Variables.GetFloat("Surface", 0);
    }

    public override void FeelerFlowDown(FuelEngineFeeler feeler)
    {
        // Adds to the node's running total, which the node applies when the feeler pass ends.
        Node.AddCoolingSurface(CoolingSurface);
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to cylinder or crank shaft");
    }

    protected override void AppendToolTip(ProTip tip)
    {
        int maxWidth = 500;

        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Radiator"), _locFile.Get("SpecialDescription", "Cools every cylinder attached to the engine."));

        // Without a node there is no engine to describe, so only the name and description are
        // shown.
        if (Node != null)
        {
            var avTemp = Node.GetAverageCylinderTemp();
            // Default arguments give no RPM limit, which skips the frame throttle, so an uncached
            // answer is worked out at once and cached.
            var rpm = Node.MaxStablePower(out var stableTemp, out var stableCylinders, out var fuelUse);
            // Heat fractions are shown times 100 as degrees, so 0.45 appears as 45.
            tip.Add(Position.Main, new ProTipSegment_BarWithTextOnIt(maxWidth, _locFile.Format("Tip_AverageCylinderTemp", "Average cylinder temp: {0}{1}C", new object[] { Rounding.R1(100 * avTemp), "°"}), avTemp));

            // When every cylinder reaches a stable heat, only the stable average is shown.
            // Otherwise the average comes in other markup and the count of cylinders that never
            // stabilise is added.
            if (stableCylinders == Node.Cylinders.Count)
            {
                tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_AverageStableTemp", "Average stable temp: <<{0}{1}C>>", new object[] { Rounding.R1(100 * stableTemp), "°" })));
            } else
            {
                int unstableCylinders = Node.Cylinders.Count - stableCylinders;
                tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_AverageStableTemp2", "Average stable temp: <#{0}{1}C#>", new object[] { Rounding.R1(100 * stableTemp), "°" })));
                tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_UnstableCylinders", "Unstable cylinders: <!{0}!>", new object[] { unstableCylinders })));
            }
            
            
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_TotalRadiatorArea", "Total radiator area: <<{0}m²>>", new object[] { Node.TotalCoolingSurface })));
            // Total cooling is CoolingPerRadiator times the node's whole surface, the same product
            // the node divides among its cylinders.
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_TotalRadiatorCooling", "Total radiator cooling: <<-{0}{1}C/s>>", new object[] { Rounding.R2(FuelConstants.CoolingPerRadiator * Node.TotalCoolingSurface), "°" })));
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_Cooling/Cylinder", "Cooling/cylinder: <<-{0}{1}C/s>> (<<{2}>> cylinders)", new object[] { Rounding.R2(Node.CoolingPerCylinder), "°", Node.Cylinders.Count })));
                     
        }
    }
}
