/*
 * Adds change-log entries under Cyan and Magenta only, with Version and ReleaseDate overridden as
 * in the other classes here. Neither override calls its base method.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p7p1 : Adder
{
    public override V Version => new V(2, 7, 1);

    public override DateTime ReleaseDate => new DateTime(2020, 6, 9);

    public override void Cyan()
    {
        // Cyan makes three calls in a row, one per ChangeType, so its Improvement, NewContent and
        // Fix entries stay separated by call.
        Add(ChangeType.Improvement,
            "GUI", "Updated the detection build menu.");
        Add(ChangeType.NewContent,
            "Air", "Added 1m ducts.",
            "APS", "Added 2m muzzle brake variant of new type.");
        Add(ChangeType.Fix,
            "Typo", "Corrected various misspellings of the word further.",
            "Air", "Corrected radar signatures of ducts to match material type.",
            "Story", "Prowler and circuitbreaker missions bugfixed.",
            "Prefabs", "Build menu prefabs have been updated.");
    }

    public override void Magenta()
    {
        // Magenta orders its calls NewContent, Fix, Improvement, which is the order in which they
        // run.
        Add(ChangeType.NewContent,
            "Designer", "[FTD-65] Added designer mode actions in interaction overlay (long-press Q on construct) to refill resources, reload APS shells, instantly repair blocks and kill construct");

        Add(ChangeType.Fix,
            "Multiplayer", "Fixed bug that cause host to throw an NullReferenceException when a client disconnects blocks on a different construct than the host",
            "APS", "[FTD-526] Fixed bug that caused customizers loaded from built-in prefabs to become invalid");

        Add(ChangeType.Improvement,
            "Projectiles", "[BUGS-1538] Projectiles now explode at an interpolated position if they are triggered by a fuse");
    }
}
