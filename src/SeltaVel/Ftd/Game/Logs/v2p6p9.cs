/*
 * Adds change-log entries under Cyan, Pink and Magenta. Pink starts with base.Pink(), so the base
 * output for that method comes before its own Improvement and Fix calls. Cyan and Magenta make no
 * base call and replace their base versions.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p6p9 : Adder
{
	public override V Version => new V(2, 6, 9);

    public override DateTime ReleaseDate => new DateTime(2020, 6, 5);
    
    public override void Cyan()
    {
        // Trail length following the square root of payload means four times the payload gives
        // twice the trail, and nine times gives three times.
        Add(ChangeType.Improvement,
            "Fuel engine", "Supercharger weight from 20 to 40, same as a metal block",
            "CRAM", "Shell trail length scales with the square root of total payload packed");
        
        Add(ChangeType.Fix,
            "CRAM", "Pure frag shells now have a trail, color is the same as standard kinetic",
            "Lasers", "[BUGS-546] Continuous lasers show the correct damage/shot in tooltips at lower game speeds");
    }

    public override void Pink()
    {
        // Keeps the base class's Pink behaviour; without this call, the override would replace it.
        base.Pink();
        Add(ChangeType.Improvement,
            "Debris", "[FTD-486] Debris will disappear quicker when you manually pop a turret in build mode. Debris code refreshed and retested.",
            "AI", "[FTD-494] Waterstart AI additional routine will save it's state and disable balloons on load");
        
        // Three ChangeType.Fix pairs, each in a different category.
        Add(ChangeType.Fix,
            "Blocks", "[BUGS-2237] material gatherer and oil drill state correctly now that they gather 6 materials per second",
            "Game", "[BUGS-2212] you can no longer cut away chairs in cut away view as this could disable the Rambot avatar and cause bugs",
            "Multiplayer", "[BUGS-2233] Fixed a number of desync issues by separating single block debris formation on server from that on client");
    }

    public override void Magenta()
    {
        // One Improvement pair and one Fix pair, each in its own call.
        Add(ChangeType.Improvement,
            "Campaign", "[FTD-439] It is no longer possible to build or repair in enemy board sections that are not adjacent to a friendly one (for both the player and other factions)");

        Add(ChangeType.Fix,
            "Blocks", "[FTD-481] More reliable check for block separation cause (killed or sold)");
    }
}
