/*
 * Declares the change log for one release as a subclass of Adder. The overridden properties give
 * its version number, release date and a one-line summary. The four overridden methods Pink, Red,
 * Green and Yellow each record entries through base.Add. Every call passes a ChangeType of Fix,
 * Change or New, followed by a category and a description. A few calls pass several
 * category-and-description pairs under one change type.
 */
using SeltaVel.Core.ChangeControl;
using System;

namespace SeltaVel.Ftd.Game.Logs
{
    public class v3p2p5 : Adder
    {
        /// <summary>
        /// Builds a new V from three components on every get.
        /// </summary>
        public override V Version
        {
            get
            {
                return new V (3, 2, 5);
            }
        }

        /// <summary>
        /// Returns a newly built DateTime on each get.
        /// </summary>
        public override DateTime ReleaseDate {
            get {
                return new DateTime (2021, 3, 1);
            }
        }

        /// <summary>
        /// Single-line text for the release, kept protected unlike Version and ReleaseDate.
        /// </summary>
        protected override string Summary {
            get {
                return "Lots of bug fixes";
            }
        }
        
        /// <summary>
        /// Holds most of this release's entries, grouped loosely by category in the order they are
        /// added.
        /// </summary>
        public override void Pink()
        {
            // Pink is the only one of the four methods that calls its base implementation, and it
            // does so before adding any entries.
            base.Pink();

            // ReSharper disable UseStringInterpolation

            base.Add(ChangeType.Fix, "Blocks", "[BUGS-3072] Helium pump UI says 'Air pump' all over the place. Fixed now.");
            base.Add(ChangeType.Fix, "Autosave", "[BUGS-3071] Issue with autosave and player triggered save of the same vehicle messing each other up. Fixed now.");

            // Three Missiles entries in a row, each with a different change type: a smoke colour
            // fix, a change scaling damage, thrust and manoeuvrability with missile health, and a
            // new damage smoke visual.
            base.Add(ChangeType.Fix, "Missiles", "Fixed some issues with custom smoke colours. Setting R,G,B to 0,0,0 now disables smoke (as was originally intended) and dark smoke can now be displayed.");
            base.Add(ChangeType.Change, "Missiles", "Missile damage, thrust and maneouverability is now proportional to the missile's health. This has been changed to make non lethal missile defenses still useful. It's also seen as a realistic and interesting  change.");
            base.Add(ChangeType.New, "Missiles", "Missile damage is now shown by the addition of black smoke and a black trail to the missile.");

            base.Add(ChangeType.Fix, "Turrets", "Some tweaks to the code to try and catch the bug where turret rotation speeds are calculated to be 0°/s");
            base.Add(ChangeType.Fix, "Lua", "[BUGS-1041] Added some code to avoid errors being thrown by GetNumberOfWarnings() calls by Lua (looking for munition warning count)");
            base.Add(ChangeType.Fix, "Fleets", "[BUGS-1290] Fleets will now return to the final waypoint they were given if they wander off station whilst in some other mode (when they are returned to fleet move or put out of play).");
            base.Add(ChangeType.Fix, "Building", "[BUGS-2793] it is no longer possible to get a free block via mirrored placement of a block you can afford (when you don't have the money for the mirrored copy)");
            // The two Pathfinding entries are separate calls under the same category, one for sea
            // checks and one for land altitude.
            base.Add(ChangeType.Fix, "Pathfinding", "[BUGS-3070] Pathfinding 'on sea' now checks for land within 60m instead of 30m. Pathfinding 'on land' now checks for land sea within 60m (it was previously using the 'on sea' check)");
            base.Add(ChangeType.Fix, "Pathfinding", "[BUGS-3070] Tanks will now respect their 'max altitude' variable when pathfinding on land (they will use this variable to determine what hills they can climb and what hills they should avoid");
            base.Add(ChangeType.Fix, "Missiles", "[BUGS-3078] H missiles work with failsafes (bug fix)");
            base.Add(ChangeType.Fix, "Missiles", "[BUGS-3064] Fixed a missile UI issue where if you only had a few components on the missiles then only the first few parameters of a missile module would be editable");
            base.Add(ChangeType.Fix, "Lasers", "[BUGS-3065] made it clear that trying to synch laser combiners that are attached to the same multi-purpose laser is not recommended");
            base.Add(ChangeType.Fix, "Winches", "Fixed an issue with sail winches (and perhaps other things) where they could be driven negative by using the a -1 power scale");
            base.Add(ChangeType.Fix, "Game", "[BUGS-2785] Fixed an issue where spawning a dead blueprint that had an 'illegal block' that could not be placed messed up the assignment of data packets to all subsequent blocks");
            base.Add(ChangeType.Fix, "Game", "[BUGS-2923] out of play stats now include the use of Crank Motors");
            base.Add(ChangeType.Fix, "CRAM", "[BUGS-2662] CRAM explosions can now damage missiles");
            base.Add(ChangeType.Fix, "UI", "[BUGS-2895] 1m piston now has a quick access icon for the middle mouse click HUD extensions in build mode");
            base.Add(ChangeType.Fix, "Lua", "[BUGS-2846] GetLuaControlledMissileInfo no longer throws an exception if there is no Lua receiver on the missile being returned");
            base.Add(ChangeType.Fix, "PAC", "[BUGS-2845] PAC lenses now take into account the orientation of the PAC firing piece when considering the horizontal and vertical drift of the PAC pulse");
            base.Add(ChangeType.Fix, "Lua", "[BUGS-2750] I.BlueprintSpawners property exception fix for Lua");
            base.Add(ChangeType.Fix, "UI", "[BUGS-2748] Tweak to the inventory to fix issues when pressing R to select a mirrored block that is not displayed on the inventory");
            base.Add(ChangeType.Fix, "Blocks", "[BUGS_2671] Balloons no longer die when god mode is active for a vehicle");
            base.Add(ChangeType.Fix, "AI", "[BUGS-2290] Naval AI behaviour no longer tries to maintain the mean broadside distance if the specified angle is more than 30° from the -90 or 90 broadside angles. Simple broadside behaviour now has a maximum range of 5km.");
            base.Add(ChangeType.Fix, "Game", "[BUGS-3049] the construct water level calculation type can now adjust for a growing vehicle even if the vehicle is out of the water. This issue led to large structrures becoming laggy whilst building them (fixed by pulling and playing or saving and loading).");
            base.Add(ChangeType.Fix, "Weather", "[BUGS-2655] It no longer rains/snows on the map");
            base.Add(ChangeType.Fix, "Sounds", "[BUGS-3055] Audio popping of CRAM and dediblade fixed (mostly affects Linux I believe)");
            // Two category-and-description pairs follow the single ChangeType.New, and both pairs
            // use the AI category.
            base.Add(ChangeType.New, "AI", "Airplane manoeuvre routine now explains it's usage of the 6 control modules in the UI", "AI", "Airplane manoeuvre routine now writes explanatory messages to the text shown in 'path view' so you can see what it is doing");
            // A Change entry among fixes, for the banking turn yaw behaviour of the airplane
            // manoeuvre.
            base.Add(ChangeType.Change, "AI", "[BUGS-3079] Airplane manoeuvre when doing a banking turn will now use yaw to get the vehicle to pitch at a specific angle rather than simply commanding the yaw axis to activate. This should increase pitch/altitude control during banking turns.");
            base.Add(ChangeType.Fix, "Missiles", "Staggered salvo firing of missiles managed to by pass the hull aiming constraints and fire off one missile in a salvo");
            base.Add(ChangeType.Fix, "Control", "[BUGS-1413] Misc control axis A-E now have the non-reversable toggle");
            base.Add(ChangeType.Fix, "APS", "[BUGS-3085] transparent shell clip 2m armour class was 7, should have been 8");
            base.Add(ChangeType.New, "CJE", "Pressing Q on any CJE part (except the generator) will now open the controller interface");
            base.Add(ChangeType.Fix, "Multiplayer", "[BUGS-2674] missile hatches now work correctly on clients in multiplayer");
            base.Add(ChangeType.Fix, "AI", "[BUGS-2404] hover and airplane manoeuvre routines now have a toggle to ignore the pitch demand sent from the behaviour. Useful if you have a helicopter that needs to pitch forward to move forward.");
            // The last Pink entry, with a combined category name containing spaces.
            base.Add(ChangeType.Fix, "APS and missile", "The meshes for APS shells and missiles are no longer wiped when the projectiles are still in flight. The deletion of the mesh happens when it's certain the mesh is no longer needed (visible).");

            // ReSharper restore UseStringInterpolation
        }

        /// <summary>
        /// Adds two CJE entries directly, without calling the base implementation first.
        /// </summary>
        public override void Red()
        {
            base.Add(ChangeType.Change, "CJE", "Hull blocks are now only 50 mats more expensive than their non standard counterpart.  They have a weight increase of 0.50.");
            base.Add(ChangeType.Fix, "CJE", "[BUGS-3077] Fixed incorrect stats on connectors.");
        }

        public override void Green()
        {
            // One call carries three category-and-description pairs under ChangeType.Fix, in the
            // categories Blocks, Blocks and CJE.
            base.Add(ChangeType.Fix, "Blocks", "The video screen will now display the camera using the correct LOD [BUGS-3047]", "Blocks", "Tracks freezed the game in some rare situations when despawning [BUGS-2965]", "CJE", "Flooding calculation inverted between small and large CJE [BUGS-2940]");
        }
        
        /// <summary>
        /// Adds a single Fix entry under the Custom battle category.
        /// </summary>
        public override void Yellow()
        {
            
            base.Add(ChangeType.Fix, "Custom battle", "Fixed custom battle health fraction ignoring sub-constructs");

        }
    }
}
