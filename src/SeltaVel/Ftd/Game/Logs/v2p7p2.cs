/*
 * Adds change-log entries under Cyan, Pink, Magenta and Yellow. Pink calls base.Pink() before its
 * own NewContent, Fix and Improvement calls, while the other three overrides do not call their
 * base. Several calls put the closing parenthesis on its own line, which changes nothing in the
 * arguments.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;
public class v2p7p2 : Adder
{
	public override V Version => new V(2, 7, 2);

	/// <summary>
	/// Returns the same value as ReleaseDate in v2p7p3 and v2p7p4, so the three classes differ by
	/// Version, not by this property.
	/// </summary>
	public override DateTime ReleaseDate => new DateTime(2020, 6, 23);

    public override void Cyan()
    {
        // Turret armor moves from 15 and from 25 to a common 35. Health for the listed turret
        // group rises by 300, from 500 to 800.
        Add(ChangeType.Improvement,
            "Durability", "Armor of 1 axis turret variants increased from 15 to 35",
            "Durability", "2 axis turret and elevation only turret health increased from 500 to 800, armor from 25 to 35",
            "Cost", "Ammo processor material cost from 50 to 300",
            "APS", "Proxy fuse removed, old proxy fuses converted to inertials on load"
            );
    }

    public override void Pink()
    {
        // Runs the base Pink before the three calls below, which extend it rather than replace it.
        base.Pink();

        // Six NewContent pairs, two of them in the AI category.
        Add(ChangeType.NewContent,
            "AI", "[BUGS-2217] Added an empty manoeuvre routine that can be used when you want to replace the AI manoeuvres entirely with a AI breadboard.",
            "Game", "Vehicles structures and fortresses now spawn on the terrain surface, never below it (structures already did this).",
            "Tutorials", "Added the voice over for the fourth tutorial: 'automating your boat'",
            "Pathfinding", "Steering points from the AI behaviours are now adjusted so they are on land/water (as appropriate based on your Adjuster) to help avoid crashing your ship into land or driving your tank into water",
            "AI", "The collision avoidance choice drop down in the adjuster is now fully functional for land/water/air avoidance toggling.",
            "AI", "The waypoints picked by non flagship forces when in fleet move is a bit more sensible, allowing better in formation movement"
            );

        // Six ChangeType.Fix pairs across six categories.
        Add(ChangeType.Fix,
            "Linux", "[BUGS-2273] Linux issues with prefabs and the inventory now fixed",
            "Structures", "[BUGS-2248] fixed issues loading dead structures into campaign",
            "Game", "[BUGS-2289] material cost shown in the V menu now does not include the contents of the blocks, just the blocks themselves.",
            "AI", "[BUGS-2115] Aerial collision avoidance changed so a docker will ignore it's dockees",
            "Game", "Fixed some issues with operation of steam turbine out of play",
            "Blocks", "Reinforced wood no longer uses an extra submesh for the metal part and as such is far less computationally demanding when used extensively."
            );

        // Improvement comes after the Fix call; calls within a method run in source order.
        Add(ChangeType.Improvement,
            "Game", "It is no longer possible (or easy) to  drive off the edge of the world map, you'll be pushed back on to the map from now on.");
    }

    public override void Magenta()
    {

        Add(ChangeType.Fix,
            "Constructs", "[BUGS-827] Construct dimensions now decrease after removing blocks"
            );

        Add(ChangeType.NewContent,
            "Mimic", "Added option to disable mimic interaction tooltip outside of build mode",
            "Mimic", "It is now possible to mimic 'objects' like the moving part of a propeller."
            );
    }

    public override void Yellow()
    {
        // Two ChangeType.Fix pairs, followed by one Improvement pair in a separate call.
        Add(ChangeType.Fix,
            "Custom battles", "[BUGS-2221] The health percentage used in custom battles now correctly considers subconstructs.",
            "Strategic AI", "Strategic AI now requires repair tentacles and materials on the same vehicle to fix problems caused by allowing them on different vehicles."
            );

        Add(ChangeType.Improvement,
            "Turrets", "[BUGS-2232] Added a warning to turrets displayed if there are cannons on the turret set to 'only high' or 'prefer high' but the turret doesn't have a max elevation limit."
            );
    }
}
