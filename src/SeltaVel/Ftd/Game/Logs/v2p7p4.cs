/*
 * Adds the largest set of change-log entries here, spread over Green, Pink, Magenta, Cyan and
 * Yellow, with Version and ReleaseDate overridden as elsewhere. Pink only calls base.Pink() and
 * adds nothing itself. Cyan carries most of the balance notes, in a NewContent call, a long
 * Improvement call and a Fix call. Every Add call passes its ChangeType first, then category and
 * description strings in pairs.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p7p4 : Adder
{
	public override V Version => new V(2, 7, 4);
    
	/// <summary>
	/// Returns the same value as ReleaseDate in v2p7p2 and v2p7p3.
	/// </summary>
	public override DateTime ReleaseDate => new DateTime(2020, 6, 23);

    public override void Green()
    {
        // Six NewContent pairs across the Steam engines, Visual, Blocks, ACB and Propulsion
        // categories.
        Add(ChangeType.NewContent,
            "Steam engines", "Power used is now displayed in the gearbox's tooltip",
            "Steam engines", "The 'V' power menu now indicates a rough estimate of the material consumption of the gearboxes",
            "Visual", "The CJE's last blocks, Jets and Ion thrusters now have their pitch and yaw angle reflected visually",
            "Blocks", "Custom control surface multi-blocks system ('air' tab)",
            "ACB", "It is now possible to change the PowerScale of the control surfaces (hydroifoils, rudders, ailerons, etc.) using an ACB [BUGS-1607]",
            "Propulsion", "More propulsion system now have the 'yaw/pitch' adjustment (dediblade and steam jets)");

        // Widening the dediblade upward force fraction from [0 ; +1] to [-1 ; +1] doubles its span
        // and admits negative, downward values.
        Add(ChangeType.Improvement,
            "Dediblade", "Dediblade upwards force fraction now from [-1 ; +1] instead of [0 ; +1] [BUGS-2304]",
            "Multiplayer", "The number of chat entries is now limited to 250 for performance reasons (the previous ones are removed) [BUGS-1562]",
            "UI", "The inputs in the key-mapping UI are now into categories so that it's easier to find them, and the names of the inputs are now localizable",
            "UI", "It is now possible to use the 'mouse-wheel' equivalent keys to zomm in/out when using the control terminal");
            
        // Seven ChangeType.Fix pairs, three of them in the ACB category.
        Add(ChangeType.Fix,
            "ACB", "Lasers and PACS can now be fired using an ACB, whatever direction the camera is looking toward to [BUGS-2259]",
            "UI", "One more digit displayed (when necessary) for the total length of a shell in the 'Shell editor' [BUGS-2284]",
            "ACB", "The altitude control actions in the ACB now match the new AI (min alt over land, min lat over water, max alt, and combat/hover alt for aerial AIs) [BUGS-2264]",
            "ACB", "The ACB will now correctly display the infinity boundaries, even when pasting or loading the vehicle [BUGS-1839]",
            "Weapons", "The simple weapons with simple shells will now forget the fuse time after 2s if nothing is targeted (before, they remembered the fuse time indefinitely) [BUGS-2331]",
            "UI", "Better explanation of the URL for the video and sound blocks in the tooltips and texts [REQ-774]",
            "Block", "Control surfaces now provide their force in the correct way whatever their orientation (they work like the hydrofoils now) [BUGS-2380]");
    }

    public override void Pink()
    {
        // Only the base Pink runs, so this override behaves the same as not overriding Pink at
        // all.
        base.Pink();
        
    }

    public override void Magenta()
    {
        // Six ChangeType.Fix pairs, four of them concerning wings. The wing lift factor range
        // quoted is -1 to 1, and upside-down old wings default to 1.
        Add(ChangeType.Fix,
            "Blocks", "[FTD-467] Fixed bug that broke prefab AI cards",
            "Multiplayer", "Fixed bug that prevents placing subobjects on another subobject in multiplayer",
            "Wings", "[FTD-417] It is now possible to change the lift factor of wings from -1 to 1.",
            "Wings", "[FTD-417] Added more details in wing tooltip",
            "Wings", "[FTD-417] Fixed rotation of wing mesh when the wing block is not facing upwards.",
            "Wings", "Old wings placed upside down now have default lift factor of 1");
        
        // A separate Improvement call for the change to the wing lift direction.
        Add(ChangeType.Improvement,
            "Wings", "[FTD-417] Wings can now create lift in it's upwards direction. It used to be restricted to the constructable upwards direction.");
    }

    public override void Cyan()
    {
        // The turning wheel steering limits of 120°, 90° and 60° per second mean a 90° turn takes
        // 0.75 s, 1 s and 1.5 s for small, 3m and 5m wheels.
        Add(ChangeType.NewContent,
            "Wheels", "3 and 5m drive and turning wheels added",
            "Wheels", "Option to hide the wooden attachment point of wheels added",
            "Wheels", "Spring force explanation added to wheel UI",
            "Wheels", "Turning wheels now have a max steering speed: 120°/s for small, 90°/s for 3m, 60°/s for 5m",
            "Propulsion", "Current thrust and fuel use bars added to custom jet tooltips",
            "Propulsion", "Detailed tooltips added for powered jets, ions, propellers and wheels",
            "Dediblades", "Maximum thrust and power use tooltips added for dedicated heliblade parts");
        
        // Power scale 4 gives 4x thrust, and up to 50% more power per thrust, so 4 × 1.5 = 6x
        // power. Small, 3m and 5m wheels scale as 1, 9, 25 in force (400, 3600, 10000), weight
        // (100, 900, 2500) and cost (20, 180, 500). Each gets 40 force per unit of power: 400/10,
        // 3600/90 and 10000/250. Jet, propeller and ion costs keep a ninefold ratio between their
        // two quoted figures, for example 100/900.
        Add(ChangeType.Improvement,
            "Wheels", "Spring max force up from 30 to 50",
            "Wheels", "Damper max rebound force down from 10 to 6",
            "Wheels", "Damper max bump force down from 20 to 6",
            "Wheels", "Max forward friction up from 1 to 2",
            "Wheels", "Max side friction up from 1 to 2",
            "Wheels", "Max forward friction up from 1 to 2",
            "Wheels", "Turning wheels now can't be part of tracks",
            "Wheel performance", "Profiler entries added for various wheel and track calculations",
            "Wheel performance", "Track performance hit decreased (~half the previous value, much better at low level of detail distance)",
            "Wheel performance", "Wheel performance hit decreased (~1 order of magnitude better)",
            "Camera", "The free roaming camera now cannot go below the ground surface",
            "Propulsion", "Custom jet particles scale with current output fraction",
            "Propulsion", "Powered jets now do not use power or show particles under water. Powered propellers now do not use power or spin above water",
            "Propulsion", "Wheel UI tab names cleaned up",
            "Propulsion", "Power scale UI slider now also shows power use increase",
            "Propulsion", "Ion thruster effects rescaled, trail varies with size and is wider/shorter",
            "Propulsion", "Powered jet temperature uses the same thrust-based scaling as custom jets",
            "Propulsion", "Mock wheels are no longer placeable",
            "Propulsion", "Wheels now have 50% forward/backwards drag",
            "Propulsion power", "Maximum power scale (so thrust) of powered jets, ions, propellers and wheels up from 1 to 4. The default for newly placed blocks is also 4",
            "Propulsion power", "Above power scale 1 power use/thrust increases, up to 50% more power at 4x. So a propeller at scale 4 provides 4x as much thrust and uses 6x as much power as at scale 1",
            "Propulsion power", "Ion thruster power is now reduced above 150 m/s",
            "Propulsion power", "Soft cap for wheel speed is 60 m/s. Wheels use their full force for braking",
            "Propulsion power", "Small wheel maximum force is 400, power use 10",
            "Propulsion power", "3m wheel maximum force is 3600, power use 90",
            "Propulsion power", "5m wheel maximum force is 10000, power use 250",
            "Propulsion cost", "Jet cost up from 50/450 to 100/900",
            "Propulsion cost", "Propeller cost up from 30/270 to 60/540",
            "Propulsion cost", "Ion thruster cost up from 100/900 to 150/1350",
            "Propulsion cost", "Small wheel cost up from 5 to 20, 3m wheel costs 180 materials, 5m wheel 500",
            "Propulsion durability", "Powered jet and ion thruster health up by 50%",
            "Propulsion durability", "Powered propeller health up by 25%, armor up from 15 to 30",
            "Propulsion durability", "Small wheel health down from 900 to 800, armor from 40 to 30",
            "Propulsion durability", "3m wheels have 5400 health and 30 armor",
            "Propulsion durability", "5m wheels have 15000 health and 30 armor",
            "Propulsion durability", "Steam propeller and steam propeller shaft armor values up from 20 to 30",
            "Propulsion weight", "Small wheel weight up from 20 to 100 (half of heavy armor)",
            "Propulsion weight", "3m wheel weight is 900",
            "Propulsion weight", "5m wheel weight is 2500",
            "Benchmark", "The F4 performance benchmark now doesn't fade the screen and pop a summary up when stopped",
            "Ammo processor", "Ammo processor cycle time doubled",
            "Ammo processor", "Ammo processor power use up from 20 to 50",
            "APS", "Ammo customizer text changed to clarify number is the damage for every single fragment, not the sum",
            "APS", "Inaccuracy from unmitigated recoil down to 60% the previous value");
        
        // Four ChangeType.Fix pairs, two in Wheels and two in Fuel engines.
        Add(ChangeType.Fix,
            "Wheels", "Idle twitching removed from small wheeled vehicles",
            "Wheels", "Fixed jumping vehicles",
            "Fuel engines", "[BUGS-2355] Fixed low priority fuel engines at 0 output still using fuel in some setups",
            "Fuel engines", "[BUGS-2382] Fuel engines work properly after the main block is repaired");
    }

    /// <summary>
    /// A naming change only; per the text, the 3m 5m propeller becomes the Medium 5m propeller.
    /// </summary>
    public override void Yellow()
    {
        Add(ChangeType.Improvement,
            "Steam", "Parts now use a small, medium and large naming scheme.  So 3m 5m propeller will now be Medium 5m propeller.");
    }
}
