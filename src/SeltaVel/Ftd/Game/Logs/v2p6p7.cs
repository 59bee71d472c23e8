/*
 * Fills Green, Pink and Cyan with Add calls for this set of change-log entries. Each call names
 * its ChangeType once and then lists category and description pairs. None of the overrides calls
 * its base method, so any base behaviour for them is replaced. The class holds no fields; Version
 * and ReleaseDate are recomputed on each read.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p6p7 : Adder
{
	public override V Version => new V(2, 6, 7);
    
	public override DateTime ReleaseDate => new DateTime(2020, 5, 19);

    public override void Green()
    {
        // The clearance rule MAX(1, diameter-2) traces as follows: 1m gives MAX(1,-1)=1 and 3m
        // gives 1, both a 1x1 surface. 5m gives 3, a 3x3 surface, and 7m gives 5, a 5x5 surface.
        Add(ChangeType.Improvement,
            "Block", "All blocks requiring clearance behind them now need a surface clearance of a square of MAX(1, (diameter-2)m, for example, a 1m or 3m propeller will need a 1x1 surface behind it, and a 7m propeller will require a 5x5 surface behind it",
            "Block", "Each ammo controller UI will now remember its own diameter and rail draw [BUGS-2181]",
            "Block", "The terminators now count as a 1m rod [REQ-1211]",
            "Block", "The smoke dispensers now have an 'Apply to all' button [REQ-1226]",
            "Propulsion", "All propulsion blocks (except wheels) now have the possibility to adjust their yaw and pitch up to 15 degrees [REQ-1235]",
            "ACB", "The ACB can control the propulsion adjustment",
            "Weapons", "It is now possible to add a firing restriction to the percent of ammo (or energy, depending on the weapon) remaining on the vehicle [REQ-1195]",
            "ACB", "The ACB can control the minimum percent of ammo/energy required to fire");
        
        // This ChangeType.Fix entry concerns the same clearance check that the first pair of the
        // preceding Improvement call describes.
        Add(ChangeType.Fix,
            "Block", "The 7m steam propeller will now stop displaying the 'not enough free room behind' message when not blocked [BUGS-2182]");
    }

    public override void Pink()
    {
        // Six pairs under ChangeType.Fix, spread over the UI, Building, Blocks, Forces and
        // Stability categories.
        Add(ChangeType.Fix,
            "UI", "Fixed localisation issues in the CRAM UI tab",
            "Building", "[BUGS-2026] dediblades no longer disappear 'hide structural' view or 'important only' view. Masking of 'carried objects' in 'special views' improved",
            "Building", "Cost view is available again, and buttons for mimic view and cost view have been added to the HUD alongside the other special view buttons",
            "Blocks", "[BUGS-1819] youtube video viewer block APIs updated and now works again",
            "Forces", "Repairing cargo container, coal pile and large coal pile out of play now correctly increases the force's material storage capacity",
            "Stability", "[FTD-469] A deadlock crash involving fuel engines has been fixed");
    }

    public override void Cyan()
    {
        // With hardener, each payload unit adds 10 KD against 4 for the other types. So 5 hardener
        // units give 50, where 5 units of another type give 20.
        Add(ChangeType.Improvement,
            "CRAM", "Frag angle can now be changed in the CRAM settings tab",
            "CRAM", "Kinetic damage/payload down from 5 to 4, maximum AP from 120 to 80",
            "CRAM", "Hardener payload now also has higher kinetic damage, each unit adds 10 KD instead of the 4 from other types",
            "CRAM", "The desired gauge slider is back");
        
        // Six ChangeType.Fix pairs, five of them in the CRAM category and one under Laser.
        Add(ChangeType.Fix,
            "Laser", "Fixed cavities sometimes not syncing their available energy/s lookup properly. One of the effects was enemies not use their LAMS",
            "CRAM", "CRAMs without pellet connections show a warning about not being able to fire",
            "CRAM", "CRAMs without barrels have 20 m/s shells and fire at 4° inaccuracy",
            "CRAM", "Barrels also show diameter/reload and damage tooltips",
            "CRAM", "Fixed NaN CRAM firepower in the V menu",
            "CRAM", "Shell water splash size reduced");
    }
}
