/*
 * Declares another set of change-log entries through Adder overrides: Green, Pink, Cyan and
 * Yellow, plus Version and ReleaseDate. Pink calls base.Pink() first, so whatever the base class
 * does for Pink runs before these entries are added. The other overrides make no base call and
 * replace the base behaviour outright. Cyan splits its balance notes into several Add calls, one
 * per topic, mixing Improvement and Fix.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p6p5 : Adder
{
	public override V Version => new V(2, 6, 5);
    
	/// <summary>
	/// Midnight with DateTimeKind.Unspecified, as with every ReleaseDate built this way.
	/// </summary>
	public override DateTime ReleaseDate => new DateTime(2020, 5, 13);

    public override void Green()
    {
        // Called with a ChangeType and no strings, so it passes no category or description pairs
        // at all.
        Add(ChangeType.Fix);
    }

    public override void Pink()
    {
        // Runs the Adder implementation of Pink before the entries below; removing this call would
        // drop whatever that implementation contributes.
        base.Pink();
        // Eight pairs under ChangeType.Fix, three of them sharing the Campaign category; each pair
        // still repeats its category string.
        Add(ChangeType.Fix,
            "Campaign", "The pre-combat positioning of AI forces no longer repositions fortresses",
            "Campaign", "The battle starting code that the player uses to initiate combat has been tided up to avoid exploits",
            "Lasers", "[BUGS-2192] the muzzle flash for lasers in pulsed mode was not in the correct place",
            "Drones", "[BUGS-2166] fixed an issue with assignment of drones to the wrong SubVehicleSpawners",
            "Campaign", "[BUGS-2162] fixed up the transit fleet UI code to handle more linkages and 50+ fleets OK",
            "ACBS", "[BUGS-2179] fixed an issue with ACBs trying and failing to control steam jet power output",
            "Physics", "[BUGS-2146] wings, ailerons, tailplanes, air elevators, air rudders and universal flight surfaces no longer work in low air density (altitudes approaching space, and space itself)",
            "Projectiles", "[BUGS-2178] finished fixing the reference frame shifting code for projectiles");
    }

    public override void Cyan()
    {
        // The turbo bonus exponent falling from 0.4 to 0.25 matters most at the new cap of 6.
        // 6^0.4 is about 2.05, while 6^0.25 is about 1.57.
        Add(ChangeType.Improvement,
            "Fuel parts", "Turbo max pressure used up from 4.5 to 6",
            "Fuel parts", "Turbo bonus now scales with PRESSURE^0.25, instead of PRESSURE^0.4",
            "Fuel parts", "Injector max fuel/s down from 9 to 8",
            "Fuel parts", "Carburettor max fuel/s down from 3 to 2.5",
            "Fuel parts", "Radiator weight up from 30 to 80/block (it's now double the weight of metal)");
        
        Add(ChangeType.Improvement,
            "Steam", "Pistons give 50% more force for each steam volume",
            "Steam", "Base boiler material use up from 1.6 to 4.5",
            "Steam", "Reduced boiler efficiency bonus for lower burn rates");
        
        // The fuel processor yield of 16 fuel for 2 materials is 8 fuel per material, against 10
        // per material at the old 20.
        Add(ChangeType.Improvement,
            "Fuel refining", "Refineries start losing efficiency at 40 meter altitude and stop working at 80, instead of 10/50",
            "Fuel refining", "Refinery speed doubled",
            "Fuel refining", "Refinery still explosion power from each unit of dangerous gas built up increased from 1 to 3",
            "Fuel refining", "Refinery still explosion power from increased from 20 to 40 for each gas/sec production",
            "Fuel refining", "Desalter reduce dangerous gas production to 40%, instead of 50%",
            "Fuel refining", "Having a desalter increases explosion strength from each dangerous gas built up, from 3 to 6",
            "Fuel refining", "Desalters now have a 20% susceptibility to EMP",
            "Fuel refining", "Fuel processors now give 16 fuel for 2 materials, down from 20");
        
        Add(ChangeType.Improvement,
            "Fuel cost", "Cylinder cost up from 10 to 15",
            "Fuel cost", "Carburettor cost down from 10 to 5",
            "Fuel cost", "Injector cost down from 10 to 5",
            "Fuel cost", "Supercharger cost down from 30 to 15",
            "Fuel cost", "Turbocharger cost up from 10 to 30",
            "Fuel cost", "Inline turbocharger cost up from 5 to 30",
            "Fuel cost", "Radiator cost down from 50 to 10 material/block",
            "Fuel cost", "Exhaust pipe costs down from 5 to 1 for each meter",
            "Fuel cost", "Hull pipe costs down from 20 to 5",
            "Fuel cost", "Fuel processor cost down from 55 to 50");
        
        // A lone Fix call sits between Improvement calls; each call carries its own ChangeType, so
        // they can alternate freely.
        Add(ChangeType.Fix,
            "Fuel engine", "Fixed a problem causing inline turbos directly exhausting gases to not use any pressure");
        
        // A second boiler material note, separate from the one in the Steam Improvement call
        // above, added by its own call.
        Add(ChangeType.Improvement,
            "Steam", "Boiler material use up to 4/3 the previous value");
    }

    public override void Yellow()
    {
        Add(ChangeType.Fix,
            "Turrets", "[BUGS-2061] Fixed turrets with cannons set to 'direct line' aiming option not aiming correctly");
    }
}
