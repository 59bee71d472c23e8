/*
 * Declares the change entries for version 2.5.3 in the same shape as v2p5p2. Version and
 * ReleaseDate return fixed values, and three overrides (Pink, Cyan and Magenta) pass their entries
 * to Add as a ChangeType followed by category/description string pairs. Most entries sit in Cyan,
 * which makes one call per topic: resources, costs, damage, blueprint loading and countermeasures.
 * Several Cyan entries share the rate of 10 ammo or fuel per material, so changing that figure in
 * one place leaves the others out of step.
 */
using System;
using System.Linq;
using SeltaVel.Core.ChangeControl;


namespace SeltaVel.Ftd.Game.Logs
{
	// v2.5.3 changelogs

	public class v2p5p3 : Adder
	{
		/// <summary>
		/// Built from 2, 5, 3 to match the class name.
		/// </summary>
		public override V Version { get { return new V(2, 5, 3); }}

		/// <summary>
		/// Year, month and day only, so the time is midnight and DateTime.Kind is Unspecified.
		/// </summary>
		public override DateTime ReleaseDate { get { return new DateTime (2019, 12, 18); }}

		/// <summary>
		/// A single advancement pair for spin blocks.
		/// </summary>
		public override void Pink() 
		{
			Add(ChangeType.Advancement,
				"Spinners", "It's now possible to have a spin block rotate at an angular-rate set by the rate controller.");
		}

		/// <summary>
		/// Nine Add calls. Every call except the last uses the Tweak type, and each groups pairs
		/// under one shared category string.
		/// </summary>
		public override void Cyan() 
		{
			// Worked cost for a full ammo crate: 10 for the block plus 100 for 1000 ammo gives 110
			// materials per cubic metre. That is 10 ammo per material, the same rate the buy
			// buttons and blueprint loading use below.
			Add(ChangeType.Tweak,
				"Resource containers", "Ammo container capacity up from 100 to 1000 ammo per cubic meter",
				"Resource containers", "Fuel tank capacity up from 1000 to 2000 fuel per cubic meter",
				"Resource containers", "Empty variants added for ammo and fuel containers, cost is 10 materials/cubic meter",
				"Resource containers", "Material cost of a full ammo crate: 10 for the block, 100 for the 1000 ammo it contains per cubic meter",
				"Resource containers", "Material cost of a full fuel tank: 10 for the block, 100 for the 1000 fuel it contains per cubic meter",
				"Resource containers", "Repairing both empty and full container variants costs 10 materials/cubic meter, doesn't give any resources",
				"Resource containers", "Selling containers reduces ammo/fuel capacity, if capacity goes below current resources sells extra ammo/fuel for 0.1 materials each unit",
				"Resource containers", "Ammo box explosion size is a function of ammo contained: 1 base HE damage/ammo, final damage and radius are scaled by the same function as APS/missiles/PAC");
			// Worked numbers: the buy buttons turn 50 materials into 500 fuel or ammo. An ammo
			// processor's 7.5 ammo per 0.5 materials comes to 15 ammo per material, or 3.75 ammo
			// per second.
			Add(ChangeType.Tweak,
				"Resource processing", "Campaign/adventure resource zones have 4x the regen and 10x the capacity (temporary, until campaign rework)",
				"Resource processing", "Ammo container passive regeneration removed",
				"Resource processing", "Ammo processors now give 7.5 ammo for 0.5 materials every 2 seconds (temporary, will be replaced by factories)",
				"Resource processing", "Fuel refineries now turn 1 material into 11-15 fuel",
				"Resource processing", "Buy ammo/Buy fuel buttons added to the map view. 1 material buys 10 fuel or ammo, cost is taken from allies within 1000m (taking from closest ones first)");
			// Worked example of the still explosion formula: with 10 gas per second and 500 gas
			// stored, base damage is 10 × 20 + 500 = 700, before HE scaling.
			Add(ChangeType.Tweak,
				"Fuel refineries", "Cracker cost up to 500, processes 1 material/second. 500 gas capacity, 10/sec buildup",
				"Fuel refineries", "Coker cost up to 2000, coker:cracker ratio determines efficiency. 250 gas capcity, 10/sec buildup",
				"Fuel refineries", "Desalter cost up to 1000, reduces dangerous gas production to 50%",
				"Fuel refineries", "Flare stack cost up to 500, burns 100 dangerous gas/second",
				"Fuel refineries", "Gas buildup now doesn't cause damage, but on reaching 100% (or being destroyed) the still explodes",
				"Fuel refineries", "Still explosion base damage: GAS_PER_SEC * 20 + GAS_AMOUNT. Final damage and radius scaled by the standard HE function used in APS/missiles/...",
				"Fuel refineries", "Maximum part count increased from 100 to 1000");
			// Under the laser entry, 100 power now yields 100 energy per second instead of 50.
			Add(ChangeType.Tweak,
				"Ammo/fuel/power costs", "Missile ammo cost down to 40%",
				"Ammo/fuel/power costs", "APS ammo cost down to 50%",
				"Ammo/fuel/power costs", "Lasers get 1 energy for 1 power each second, instead of 1 energy for 2 power",
				"Ammo/fuel/power costs", "Simple weapon ammo costs down to ~20-40% the previous values",
				"Ammo/fuel/power costs", "Planar shield material cost down from 200 to 100, power cost down to 50%",
				"Ammo/fuel/power costs", "Fuel engine efficiency down to half the previous value. Temporary until turbos are changed, final power/fuel values will be in the ~40-100 range",
				"Ammo/fuel/power costs", "RTG energy/volume down from 25 to 15",
				"Ammo/fuel/power costs", "RTG repair cost is now full price, instead of 5%");
			// Worked numbers: a missile dealing 300 now deals 400, and an HE hit of 1000 drops to
			// 750. With casings at 1/4 of a component, 8 casings count as 2 components instead of
			// 4.
			Add(ChangeType.Tweak,
				"Damage adjustments", "Missile damage up to 4/3 the previous value (their very high ammo cost now matters much more)",
				"Damage adjustments", "APS casings now count as 1/4 a component for ammo cost/reload times, instead of 1/2",
				"Damage adjustments", "APS reload times up by 15%, to offset the casing buff",
				"Damage adjustments", "HE damage down by 25%",
				"Damage adjustments", "Frag damage up by 20%",
				"Damage adjustments", "Kinetic low cal scaling buff now tops out at 100% bonus damage at <125mm, instead of ~41%",
				"Damage adjustments", "Kinetic AP down by ~8% (roughly the same as 2 versions ago, heavy head keeps the 10% relative boost)",
				"Damage adjustments", "HP damage up by ~10%, to offset AP reduction",
				"Damage adjustments", "HESH damage down to ~45%",
				"Damage adjustments", "HESH fragment AP is now the weighted average of all the armor it goes through, with the last block counting at triple width(only for AP calculations)",
				"Damage adjustments", "HESH changes mean it's usually much stronger against things with applique/wood, much when not countered",
				"Damage adjustments", "HE damage transform exponent from 0.8 to 0.85, this means smaller explosions are slightly weaker and large ones slightly stronger");
			// Eleven loading pairs, including the fill order from fuel through simple weapons. At
			// 500 battery or laser energy per material, 15000 energy costs 30 materials.
			Add(ChangeType.Tweak,
				"Blueprint loading", "Blueprints store their empty cost and contained resource cost separately",
				"Blueprint loading", "Empty and full ammo/fuel containers are functionally the same, full ones just increase the ammo/fuel level saved in the blueprint",
				"Blueprint loading", "When a blueprint is built in the campaign it is loaded with resources once it reaches full health",
				"Blueprint loading", "When a blueprint is loaded in creative mode it's loaded with resources for free",
				"Blueprint loading", "Custom battles(and campaigns with that option) use centralized resources for filling blueprints",
				"Blueprint loading", "Campaign loading tries to take materials from forces within 1000m, starting with the nearest one",
				"Blueprint loading", "Loading order for new vehicles: fuel, ammo, battery energy, APS, lasers, missiles, simple weapons",
				"Blueprint loading", "1 material buys 10 fuel or ammo and 500 battery energy",
				"Blueprint loading", "APS cannons save their shells and load them back at a cost of 10 ammo/material",
				"Blueprint loading", "Lasers are initially loaded with energy they get from 30 sec of pumping, at a cost of 500 energy/material. Cavities now save their charge when pulled in/out of play",
				"Blueprint loading", "Missiles and simple weapons try to spawn full, at a cost of 10 ammo/material");
			// Two pairs describing the forced gauge checkbox, which is off by default.
			Add(ChangeType.Tweak,
				"APS forced gauge", "New checkbox for APS: Force desired gauge (default off)",
				"APS forced gauge", "When the box is ticked the cannon won't reduce caliber and empty clips on losing gauge increases. It holds fire until enough increases are available");
			// Each missile rolls 10 reductions, and a decoy numbered 1 to 10 selects the matching
			// one, which is why several small decoys can matter.
			Add(ChangeType.Tweak,
				"Missile countermeasures", "IR, radar and sonar target simulator strength now scale with volume, instead of efficiency (1:8:64 ratio, instead of 1:10:100 for S:M:L)",
				"Missile countermeasures", "Each missile rolls 10 separate decoy strength reductions, each decoy missile gets a number between 1-10",
				"Missile countermeasures", "Missiles use the decoy strength reduction corresponding to the number on the given decoy missile",
				"Missile countermeasures", "This means multiple(up to ~10-15) smaller decoys can be practical");
			// The cooler bonus rises 5% per barrel beyond the first: 4 barrels give 15%.
			Add(ChangeType.Tweak,
				"Miscellaneous", "Using multiple barrels with APS also increases RPM bonus from coolers (by 5/10/15/20/25% for 2/3/4/5/6 barrels)",
				"Miscellaneous", "Airplane manoeuvre's idle thrust defaults to 100%, instead of 10%",
				"Miscellaneous", "Laser cavity capacities and material costs doubled",
				"Miscellaneous", "APS barrel length required for propellant burn down to 5/6 the previous value",
				"Miscellaneous", "APS clip cost up by ~33%",
				"Miscellaneous", "Rokkit launcher simple weapon recoil down from 1200 to 500");
			// The only bugs call in this class, holding one AI pair.
			Add(ChangeType.Bugs,
				"AI", "Fixed an issue causing airplane manoeuvre to pitch in the wrong direction in some cases");
		}

		public override void Magenta()
		{
			// Two UI pairs in one tweak call.
			Add(ChangeType.Tweak,
				"UI", "Target tracking UI updated",
				"UI", "Campaign loading UI updated");
		}
	}
}
