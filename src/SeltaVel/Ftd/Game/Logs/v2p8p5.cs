/*
 * Adds change-log entries only under Pink and Magenta. The Black, Green, Yellow, Red, Gold and
 * Cyan overrides have empty bodies and no base call, so anything the base class does in them is
 * suppressed for this class. Pink records a resource rework across Improvement, Break, NewContent
 * and Fix calls. The class is internal, so it is visible only inside its own assembly, unlike the
 * public classes beside it.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

internal class v2p8p5 : Adder
{
	public override V Version => new V(2, 8, 5);
    
	public override DateTime ReleaseDate => new DateTime(2020, 8, 25);

    /// <summary>
    /// Pink makes no base.Pink() call here, so its five calls replace the base Pink.
    /// </summary>
    public override void Pink()
    {
        // Eight Improvement pairs folding ammunition and fuel into materials; the last sets
        // out-of-play harvesting at 5% when there is no power source.
        Add(ChangeType.Improvement,
            "Resources", "Ammunition and fuel have been removed as resources- guns and engines use materials directly now",
            "Resources", "Ammo barrels hold materials now, and increase the availability of materials for reloading guns (materials per minute)",
            "Resources", "Fuel tanks hold materials now, and increase the availability of materials for powering engines (materials per minute)",
            "Resources", "Existing oil processors will be automatically replaced with a 2m tall material storage tank in this version of the game. The block is now decorative only.",
            "Resources", "Existing ammo processors will be automatically replaced with a 2m long material storage locker in this version of the game. The block is now decorative only",
            "Resources", "Fuel refineries don't create fuel from materials anymore. Instead they form a world wide material sharing network where all 'on' refineries can slowly share materials with each other (however the refineries also burn materials so a lot of material is wasted in this process)",
            "Tutorials", "Tutorials updated to reflect new resources (material and energy) and new resource transfer system.",
            "Resources", "Resource harvesting, when out of play, runs at 5% even if there is no power source. This is to avoid outposts getting stuck at zero materials and being unable to get any."
        );
            
        // The only ChangeType.Break call among these classes.
        Add(ChangeType.Break,
            "Localised resource", "The supply group and transit fleet systems have been removed. They've been replaced with something simpler.");
            
        Add(ChangeType.NewContent,
            "Localised resource", "A new material/energy sharing system has been added where forces can be separated into different types (Creator / Cargo / User) and their material/energy sharing is automated depending on their type.");
            
        Add(ChangeType.Fix,
            "Story missions", "In story missions your vehicle will no longer get free resources and free reloads after spawning- you shall only get the materials you pay for in the mission launcher");
            
        Add(ChangeType.Improvement,
            "Smoke dispenser", "The smoke dispenser now burns materials instead of fuel");
    }

    /// <summary>
    /// An empty override contributes nothing and skips the base Black; Green, Yellow, Red, Gold and
    /// Cyan below work the same way.
    /// </summary>
    public override void Black()
    {
    }

    public override void Green()
    {
    }

    public override void Magenta()
    {
        Add(ChangeType.Fix,
            "Steam engine", "Pressure no longer drops or increases when boiler or pipe is shrank");
        
        Add(ChangeType.Improvement,
            "Steam engine", "Removed units of power and energy");

        // For a base of 32, 32^(-1/5) is 0.5 while 32^(-1/10) is about 0.71, so the new exponent
        // shrinks the same base far less.
        Add(ChangeType.Improvement,
            "Steam engine", "Piston efficiency exponent changed from -1/5 to -1/10 (better efficiency for single expansion engines)");
        
        // Magenta ends with NewContent after its Fix and Improvement calls, in source order.
        Add(ChangeType.NewContent,
            "Steam engine", "Steam build guide part 2");
    }

    public override void Yellow()
    {
    }

    public override void Red()
    {
    }

    public override void Gold()
    {
    }

    public override void Cyan()
    {
    }
}
