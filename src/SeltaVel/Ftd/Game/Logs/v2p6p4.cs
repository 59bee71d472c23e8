/*
 * Supplies change-log data to the Adder base class. It overrides Version and ReleaseDate, and
 * fills Green, Pink, Red and Cyan with Add calls. Each call passes one ChangeType followed by
 * category and description strings in pairs. The class holds no fields, so everything it
 * contributes is in the arguments of those calls, and nothing runs until something invokes these
 * overrides.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p6p4 : Adder
{
	/// <summary>
	/// Expression-bodied, so every read constructs the value again from 2, 6 and 4 rather than
	/// returning a stored field.
	/// </summary>
	public override V Version => new V(2, 6, 4);
    
	/// <summary>
	/// Constructing a DateTime from year, month and day alone gives midnight with
	/// DateTimeKind.Unspecified, so no time zone is attached.
	/// </summary>
	public override DateTime ReleaseDate => new DateTime(2020, 5, 10);

    public override void Green()
    {
        // A single category/description pair; the ChangeType given first applies to every pair in
        // the same call.
        Add(ChangeType.NewContent, "Block", "'MovingLight' block added, it is a light where you can move the light source as you would for a mimic");
        
        // Three pairs in one call, all under ChangeType.Fix; each description string follows its
        // category string.
        Add(ChangeType.Fix, 
            "Block", "Steam gearboxes can now save a power output with the '0' value [BUGS-2082]",
            "Block", "Pistons will not break a blueprint anymore if their extension value is NaN (Not A Number) [BUGS-2042]",
            "Audio", "The steam engines sounds are now using the noise reducer [BUGS-2124]");
    }

    public override void Pink()
    {
        Add(ChangeType.Improvement, "Game", "A number of changes to the physics and calculation of collisions to reduce lag, and changes to the way docked vehicles are held to avoid computationally expensive calls");
        
        Add(ChangeType.Fix,
            "Game", "[BUGS-2022] material gatherers and oil drills are no longer counted for use out of play if they are 'turned off' in play",
            "Detection", "[BUGS-1985] coordinate frame changes now update targeting data points so that vehicles do not lose lock when the coordinate frame changes.",
            "Campaign", "The AI positioner that is used in the battle setup phase now positions units at their desired altitudes and will avoid land / water as neccessary.",
            "Campaign", "If you 'recylcle' a force into a dead blueprint in the battle setup screen it will be removed from the fight and this is a quick way to avoid a blockade started fight and admit defeat without needing to launch battle.");
    }

    public override void Red()
    {
        // Red makes one Add call, so all three of its pairs share ChangeType.NewContent.
        Add(ChangeType.NewContent,
            "Resources", "Fixed typo with name of single battery block to 'Battery.'",
            "Missiles", "Changed health of laser designator to 900 and AC to 40, increased cost to 150.",
            "Air", "Missed from previous release.  Air ducts now have various material types.  Values correspond to the material type.");
    }

    public override void Cyan()
    {
        // Both pairs use the same category, yet it is repeated because the arguments are
        // positional pairs.
        Add(ChangeType.Fix,
            "Fuel engines", "Fixed non-inline turbos that are also exhaust exits",
            "Fuel engines", "Fixed exhaust openings not showing their gas and heat output" );
    }
}
