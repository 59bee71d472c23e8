/*
 * Supplies a short set of change-log entries via Green, Cyan, Pink and Magenta, each with one or
 * two Add calls. Pink makes no base.Pink() call here, so the base Pink behaviour is replaced
 * rather than extended.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p6p8 : Adder
{
	public override V Version => new V(2, 6, 8);
    
	public override DateTime ReleaseDate => new DateTime(2020, 5, 23);
        
    public override void Green()
    {
        Add(ChangeType.Improvement,
            "Shells", "Visible tracers can now have their color and thickness fully configured [REQ-1239]");
    }

    public override void Cyan()
    {
        Add(ChangeType.Fix,
            "CRAM", "Barrel tooltip shows damage at current packing, not at minimum packing required to fire");
    }

    /// <summary>
    /// Two calls with different ChangeTypes; the Fix entry and the NewContent entry are kept apart
    /// by call.
    /// </summary>
    public override void Pink()
    {
        Add(ChangeType.Fix,
            "Multiplayer", "[BUGS-1921] Fixed an issue with multiplayer campaign save serialisation");

        Add(ChangeType.NewContent,
            "Game", "[FTD-455] Added 1%,5% and 10% procurement levels. In the map editor you can pick any number from 0% to 100% as your procurement level");
    }

    /// <summary>
    /// Mixes a NewContent call and an Improvement call, both carrying Campaign territory notes.
    /// </summary>
    public override void Magenta()
    {
        Add(ChangeType.NewContent,
            "Campaign", "[FTD-440] Added 'lost all territory' victory condition");

        // The avatar health change is a factor of 21, from 100 to 2100.
        Add(ChangeType.Improvement,
            "Avatar", "[FTD-458] Avatar health buffed from 100 to 2100, AC buffed from 1 to 15 (same as 4m metal beam)",
            "Campaign", "[FTD-440] It is no longer possible to capture boards surrounded by other factions");
    }
}
