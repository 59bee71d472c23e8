/*
 * Builds a read-only stats window for the missile being edited in the editor. Build creates titled
 * two-column tables for basics, firepower, flight and detection, plus up to two cluster tables
 * depending on launchpad flags. GetNewTableSegment makes each table, and AddTableRow fills one row
 * with a localised label and a value computed by a getter on the blueprint. A row's optional
 * condition hides its label and value together. Labels, tooltips and most value formats come from
 * one shared localisation file, with the English text given inline as the fallback.
 */
using System;
using System.Globalization;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Editor;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Missiles.Editor
{
	/// <summary>
	/// The generic argument makes _focus the MissileEditor; every table reads its blueprint and its
	/// launchpad through that field.
	/// </summary>
	public class StatPanel : SuperScreen<MissileEditor>
	{
		/// <summary>
		/// Static, so the localisation file is looked up once for the type and shared by every
		/// panel instance; every Get and Format call below passes a key plus the English fallback
		/// text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Missile_StatPanel");

		/// <summary>
		/// Reads _focus.MissileBlueprint on each access instead of caching it, so a condition
		/// lambda that uses this property sees whatever blueprint the editor holds when the lambda
		/// runs.
		/// </summary>
		private MissileBlueprint _blueprint
		{
			get { return _focus.MissileBlueprint; }
		}

		/// <summary>
		/// Builds a new Content on each read, pairing the localised title with a tooltip and the
		/// fixed "stats" string.
		/// </summary>
		public override Content Name
		{
			get { return new Content(_locFile.Get("WindowTitle", "Missile stats", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Basic characteristics of the missile", true), 200f),"stats"); }
		}

		/// <summary>
		/// Adds no state of its own; the window and editor go to SuperScreen, which is where _focus
		/// comes from.
		/// </summary>
		public StatPanel(ConsoleWindow window, MissileEditor focus) : base(window, focus) { }

		/// <summary>
		/// Each helper starts its tables with GetNewTableSegment, so the order of these calls is
		/// the order in which the segments are created.
		/// </summary>
		public override void Build()
		{
			CreateBasicStatSegment();
			CreateFirepowerStatSegment();
			CreateFlightStatSegment();
            CreateDetectionStatSegment();
            // Runs last and may add nothing, because both of its tables depend on launchpad flags.
            CreateClusterSegment();
        }

        /// <summary>
        /// Unlike the other tables, these two are added only when a launchpad flag is set while
        /// Build runs, rather than being hidden by a row condition later.
        /// </summary>
        private void CreateClusterSegment()
        {
            // The flag is read from the launchpad's blueprint, not from _blueprint, and only once,
            // at build time.
            if (_focus.Launchpad.MissileBlueprint.IsForMirvLaunch)
            {
                // Room for three rows is reserved, and indexes 0 and 1 are filled below.
                ScreenSegmentTable table = GetNewTableSegment(_locFile.Get("Table_ClusterMunition", "Cluster munition", true),3);
                // Shows the munition's own length, which the tooltip calls the container length
                // needed to fire it.
                AddTableRow(table, 0, _locFile.Get("Row_ContainerLengthReq", "Container length required", true), _locFile.Get("Row_ContainerLengthReq_Tip", "A cluster container (and extensions) must be of this length in order to fire this munition", true), missile => missile.Length.R1() + "m");
                // The cubic-metre sign is appended directly rather than through a localised
                // format.
                AddTableRow(table, 1, _locFile.Get("Row_ContainerVolReq", "Container volume required", true), _locFile.Get("Row_ContainerVolReq_Tip", "A cluster container (and extensions) will use up this volume when ejecting this missile", true), missile => missile.Volume.R3() + "m³");
            }

            // Checked independently of the munition flag above, so a blueprint with both flags set
            // gets both tables.
            if (_focus.Launchpad.MissileBlueprint.IsAMirvLauncher)
            {
                ScreenSegmentTable table = GetNewTableSegment(_locFile.Get("Table_ClusterLaunching", "Cluster launching", true), 2);
                // The delegate gets the blueprint that SubjectiveDisplay was given and counts its
                // cluster modules each time the value is shown.
                AddTableRow(table, 0, _locFile.Get("Row_ContainerLength", "Container length", true), _locFile.Get("Row_ContainerLength_Tip", "Each controller and container extension add this much to the maximum length of a cluster munition", true), delegate(MissileBlueprint missile)
                {
                    // Controllers and extensions are counted together because both add container
                    // length. For example, one controller and two extensions give 3 modules, so a
                    // component length of 1 shows "1m per module (3 modules = 3m)".
                    int moduleCpount = missile.GetComponentCount(enumMissileComponentType.ClusterController) +
                                       missile.GetComponentCount(enumMissileComponentType.ClusterExtension);
                    return _locFile.Format("Return_MPerModule", "{0}m per module ({1} modules = {2}m)", missile.Size.ComponentLength, moduleCpount, missile.Size.ComponentLength*moduleCpount);
                });
                // Same counting as the length row, applied to volume.
                AddTableRow(table, 1, _locFile.Get("Row_ContainerVolume", "Container volume", true), _locFile.Get("Row_ContainerVolume_Tip", "Each controller and container extension add this much volume", true),
                    delegate(MissileBlueprint missile)
                    {
                        int moduleCpount = missile.GetComponentCount(enumMissileComponentType.ClusterController) +
                                           missile.GetComponentCount(enumMissileComponentType.ClusterExtension);
                        // The per-module volume and the total are each passed through R3 on their
                        // own; the total is computed first, as volume times module count.
                        return _locFile.Format("Row_ContainerVolume_Return", "{0}m³ per module ({1} modules = {2}m³)", missile.Size.ComponentVolume.R3(), moduleCpount, (missile.Size.ComponentVolume*moduleCpount).R3());
                    });
            }
        }

        /// <summary>
        /// Every row here is indexed 0 to 11, matching the 12 rows reserved for the table.
        /// </summary>
        private void CreateBasicStatSegment()
		{
			ScreenSegmentTable table = GetNewTableSegment(_locFile.Get("Table_Basics", "Basics", true), 12);

		    // Tube count scales the launchpad-wide figures below, and it is read once while the
		    // table is built, not each time a row is shown.
		    int missileCount = _focus.Launchpad.MissileTubes.Count;
		    // The suffix is empty for zero or one tube. With 4 tubes it becomes "x4", so a
		    // material cost of 10 reads as "10x4", leaving the per-missile number visible.
		    string missileCountString = missileCount > 1 ? _locFile.Format("String_MissileCount", "x{0}", missileCount) : "";

		    // The tooltip's CIWS multiplier and the armour value shown next to health both come
		    // from shared constants, not from the blueprint.
		    AddTableRow(table, 0, _locFile.Get("Row_Health", "Health", true), _locFile.Format("Row_Health_Tip", "Health of the missile. Missiles take {0}X as much damage from CIWS", MissileConstants.CiwsDamageMultiplier),
			            missile => _locFile.Format("Row_HealthWithArmorValue", "{0} ({1} armor)", missile.GetHealth().R1(), SharedWeaponConstants.ProjectileArmor));
			AddTableRow(table, 1, _locFile.Get("Row_ReloadTime", "Reload time", true), _locFile.Get("Row_ReloadTime_Tip", "Reload time in seconds", true), missile => _locFile.Format("Row_ReloadTime_Format", "{0}s", missile.ReloadTime.R1()));
			// Cost per missile plus the tube suffix, with no multiplication, unlike the per-second
			// row below.
			AddTableRow(table, 2, _locFile.Get("Row_AmmoCost", "Material cost", true), _locFile.Get("Row_AmmoCost_Tip", "Material cost per reload", true), missile => _locFile.Format("Row_AmmoCost_Format", "{0}{1}", missile.MaterialCost, missileCountString));
			// Here the tube count is multiplied in: 0.5 material per second per missile with 4
			// tubes shows 2.
			AddTableRow(table, 3, _locFile.Get("Row_Ammo/Sec", "Launcher material/sec", true), _locFile.Get("Row_Ammo/Sec_Tip", "Continuously firing uses this much material per second", true), missile => _locFile.Format("Row_Ammo/Sec_Format", "{0}", (missile.MaterialPerSec*missileCount).R2()));
			// The GPP row appears only when the blueprint uses some GPP, so it stays hidden at
			// zero.
			AddTableRow(table, 4, _locFile.Get("Row_GPPUsed", "General processing power used", true), _locFile.Get("Row_GPPUsed_Tip", "Not having enough GPP will add inaccuracy", true),
			            missile => _locFile.Format("Row_GPPUsed_Format", "{0}{1}", missile.GPPUsed.R2(), missileCountString),
			            () => _blueprint.GPPUsed > 0);
			// Active detection range has no condition and shows for every blueprint type.
			AddTableRow(table, 5, _locFile.Get("Row_DetecRangeActive", "Active Detection Range", true), _locFile.Get("Row_DetecRangeActive_Tip", "The missile can be detected at this distance by active sensors (e.g. sonar and radar)", true),
			            missile => _locFile.Format("Row_DetecRangeActive_Format", "{0}m", missile.ActiveDetectionRange().R1()));
			// Passive detection in air is asked for with false and shown only for missiles; the
			// water row below passes true and is shown only for torpedoes.
			AddTableRow(table, 6, _locFile.Get("Row_DetecRangeInAir", "Passive detection range in air", true), _locFile.Get("Row_DetecRangeInAir_Tip", "The missile can be detected by passive sensors at this distance over water", true),
			            missile => _locFile.Format("Row_DetecRangeInAir_Format", "{0}m", missile.PassiveDetectionRange(false).R1()), () => _blueprint.IsMissile);
			AddTableRow(table, 7, _locFile.Get("Row_DetecRangeInWater", "Passive detection range in water", true), _locFile.Get("Row_DetecRangeInWater_Tip", "The torpedo can be detected by passive sensors at this distance under water", true),
			            missile => _locFile.Format("Row_DetecRangeInWater_Format", "{0}m", missile.PassiveDetectionRange(true).R1()), () => _blueprint.IsTorpedo);
			// Lifetime goes into the format as it stands, without the R1 call that the
			// neighbouring rows use.
			AddTableRow(table, 8, _locFile.Get("Row_Lifetime", "Lifetime", true), _locFile.Get("Row_Lifetime_Tip", "The missile will self destruct after this time has passed", true), missile => _locFile.Format("Row_Lifetime_Format", "{0}s", missile.LifeTime));
			// Uses the invariant culture so the decimal separator does not follow the user's
			// locale, and the row is shown only when some internal volume is free.
			AddTableRow(table, 9, _locFile.Get("Row_FreeVolume", "Free internal volume", true), _locFile.Get("Row_FreeVolume_Tip", "The missile has this many components worth of free internal volume", true),
				missile => missile.InternalVolume.R3().ToString(CultureInfo.InvariantCulture), () => _blueprint.InternalVolume > 0);
            // Both harpoon rows share the IsHarpoon condition, so they always appear or hide
            // together.
            AddTableRow(table, 10, _locFile.Get("Row_HarpoonCableLength", "Harpoon cable length", true), _locFile.Get("Row_HarpoonCableLength_Tip", "Harpoon can extend this far", true),
                                missile => _locFile.Format("Row_HarpoonCableLength_Format", "{0}m", (missile.CableLength.R0()).ToString(CultureInfo.InvariantCulture)), () => _blueprint.IsHarpoon);
            // Cable strength is shown as a bare invariant-culture number with no unit; the tooltip
            // explains how it relates to winch power.
            AddTableRow(table, 11, _locFile.Get("Row_HarpoonCableStrength", "Harpoon cable strength", true), _locFile.Get("Row_HarpoonCableStrength_Tip", "Harpoon cable can take this much force before breaking.\n1 winch power = 2 force.", true),
                                missile => (missile.CableStrength.R0()).ToString(CultureInfo.InvariantCulture), () => _blueprint.IsHarpoon);

        }

		/// <summary>
		/// Seventeen rows are reserved for indexes 0 to 16. Interceptor rows (13 to 16) and the
		/// non-interceptor rows are switched by the same IsInterceptor flag, so those two groups
		/// are never shown together.
		/// </summary>
		private void CreateFirepowerStatSegment()
		{
			ScreenSegmentTable table = GetNewTableSegment(_locFile.Get("Table_Firepower", "Firepower", true), 17);
            // Firepower is the warheads' value multiplied by the launchpad's tube count. The count
            // is read when the value is computed, unlike missileCount in the basics table.
            AddTableRow(table, 0, _locFile.Get("Row_Firepower", "Firepower", true), _locFile.Get("Row_Firepower_Tip", "Firepower of the launchpad", true),
			            missile => (missile.Warheads.GetFirePower()*_focus.Launchpad.MissileTubes.Count).R2().ToString(CultureInfo.InvariantCulture), () => !_blueprint.Warheads.IsInterceptor);
			// The HE damage and HE radius rows both depend on explosive damage being positive, so
			// the radius never appears without the damage.
			AddTableRow(table, 1, _locFile.Get("Row_HEDamage", "HE damage", true), _locFile.Get("Row_HEDamage_Tip", "Total explosive damage", true),
				missile => missile.Warheads.ExplosiveDamage.R0().ToString(), () => _blueprint.Warheads.ExplosiveDamage > 0);
            AddTableRow(table, 2, _locFile.Get("Row_HERadius", "HE radius", true), _locFile.Get("Row_HERadius_Tip", "Radius of the explosion", true),
				missile => _locFile.Format("Row_HERadius_Format", "{0}m", missile.Warheads.ExplosiveRadius.R1()), () => _blueprint.Warheads.ExplosiveDamage > 0);
            // Fragment count needs only a positive count. The damage, angle and AP rows after it
            // also require the warhead not to be an interceptor.
            AddTableRow(table, 3, _locFile.Get("Row_FragCount", "Fragment count", true), _locFile.Get("Row_FragCount_Tip", "Number of fragments released", true),
				missile => missile.Warheads.FragmentCount.ToString(), () => _blueprint.Warheads.FragmentCount > 0);
            // Shown per fragment and scaled by the cone-angle multiplier, so the same base damage
            // reads differently for different fragment angles.
            AddTableRow(table, 4, _locFile.Get("Row_FragDamage", "Fragment damage", true), _locFile.Get("Row_FragDamage_Tip", "Damage of each individual fragment", true),
				missile => (missile.Warheads.FragmentDamage*FragGenerator.GetAngleDamageMultiplier(missile.Warheads.FragmentAngle)).R0().ToString(),
				() => (_blueprint.Warheads.FragmentCount > 0 && !_blueprint.Warheads.IsInterceptor));
            AddTableRow(table, 5, _locFile.Get("Row_FragConeAngle", "Fragment cone angle", true), _locFile.Get("Row_FragConeAngle_Tip", "The cone in which fragments explode", true),
				missile => missile.Warheads.FragmentAngle.R0().ToString(), () => (_blueprint.Warheads.FragmentCount > 0 && !_blueprint.Warheads.IsInterceptor));
            // Fragment AP is a shared constant, so the getter ignores its blueprint argument.
            AddTableRow(table, 6, _locFile.Get("Row_FragAP", "Fragment AP", true), _locFile.Get("Row_FragAP_Tip", "AP value of fragments", true),
				missile=> SharedWeaponConstants.FragAP.ToString(), () => (_blueprint.Warheads.FragmentCount > 0 && !_blueprint.Warheads.IsInterceptor));
            AddTableRow(table, 7, _locFile.Get("Row_EMPDamage", "EMP damage", true), _locFile.Get("Row_EMPDamage_Tip", "EMP damage", true),
				missile => missile.Warheads.EMPDamage.R0().ToString(), () => (_blueprint.Warheads.EMPDamage > 0 && !_blueprint.Warheads.IsInterceptor));
			// HEAT rows appear only when the shaped-charge penetration factor is positive. The
			// metric is derived from the summed HEAT fragment damage and that factor.
			AddTableRow(table, 8, _locFile.Get("Row_HEATPenMetric", "HEAT penetration metric", true), SharedWeaponConstants.HeatPenetrationDescription,
				missile => PayloadDerivedValues.GetHeatPenMetric(missile.Warheads.GetHeatFragDamageSum(), missile.Warheads.GetShapedChargePenFactor()).R1().ToString(),
				() => (_blueprint.Warheads.GetShapedChargePenFactor() > 0));
			// The fragment count is derived from the same damage sum that the next row divides by
			// it.
			AddTableRow(table, 9, _locFile.Get("Row_HEATFragCount", "HEAT frag count", true), SharedWeaponConstants.HeatParticleDescription,
				missile => PayloadDerivedValues.GetFragmentCount(missile.Warheads.GetHeatFragDamageSum()).ToString(), () => (_blueprint.Warheads.GetShapedChargePenFactor() > 0));
            // Each HEAT fragment's damage is the damage sum divided by the derived fragment count,
            // then scaled by the angle multiplier at the fixed HEAT fragment angle. AP comes from
            // a constant.
            AddTableRow(table, 10, _locFile.Get("Row_HEATFragDamage", "HEAT frag damage", true), _locFile.Get("Row_HEATFragDamage_Tip", "Damage done by each heat fragment", true),
				missile =>
                    _locFile.Format("Row_HEATFragDamage_Format", "{0} ({1} AP)", (missile.Warheads.GetHeatFragDamageSum() / PayloadDerivedValues.GetFragmentCount(missile.Warheads.GetHeatFragDamageSum())*FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.HeatFragAngle)).R0().ToString(),SharedWeaponConstants.HeatAP),
				() => (_blueprint.Warheads.GetShapedChargePenFactor() > 0));
			// Thump damage per m/s is printed with the invariant culture, while Impact AP below
			// uses plain ToString and so follows the current culture.
			AddTableRow(table, 11, _locFile.Get("Row_ImpactDamPerM/S", "Impact damage per m/s", true), _locFile.Get("Row_ImpactDamPerM/S_Tip", "Missile does this much thump damage for each m/s speed", true),
			            missile => missile.Warheads.ThumpPerMs.R2().ToString(CultureInfo.InvariantCulture), () => !_blueprint.Warheads.IsInterceptor);
            AddTableRow(table, 12, _locFile.Get("Row_ImpactAP", "Impact AP", true), _locFile.Get("Row_ImpactAP_Tip", "AP of the thump damage done by the missile", true),
				missile => missile.Warheads.ThumpAP.R0().ToString(), () => !_blueprint.Warheads.IsInterceptor);
			// The interceptor range is converted to text before it is formatted with the metre
			// suffix.
			AddTableRow(table, 13, _locFile.Get("Row_InterceptRange", "Interceptor range", true), _locFile.Get("Row_InterceptRange_Tip", "How far each interceptor charge can reach", true),
			            missile => _locFile.Format("Row_InterceptRange_Format", "{0}m", missile.Warheads.InterceptorRange.R0().ToString()), () => _blueprint.Warheads.IsInterceptor);
			// Interceptor AP reuses the same projectile armour constant that the health row shows
			// as missile armour.
			AddTableRow(table, 14, _locFile.Get("Row_InterceptAp", "Interceptor armor piercing", true), _locFile.Get("Row_InterceptAp_Tip", "Armor piercing of the interceptor head", true),
				missile => _locFile.Format("Row_InterceptAp_Format", "{0}", SharedWeaponConstants.ProjectileArmor.R0()), () => _blueprint.Warheads.IsInterceptor);
            // One maximum-damage value is multiplied by each missile size's damage-taken factor,
            // giving four slash-separated figures in S, M, L, H order.
            AddTableRow(table, 15, _locFile.Get("Row_InterceptDam", "Damage to S/M/L/H missiles", true), _locFile.Get("Row_InterceptDam_Tip", "Interceptor damage done to S/M/L/H missiles", true),
				missile =>
                    _locFile.Format("Row_InterceptDam_Format", "{0}/{1}/{2}/{3}", (missile.Warheads.InterceptorMaxDamage*MissileSize.S.IntercDamageTaken).R2().ToString(),
                                    (missile.Warheads.InterceptorMaxDamage*MissileSize.M.IntercDamageTaken).R2().ToString(), (missile.Warheads.InterceptorMaxDamage*MissileSize.L.IntercDamageTaken).R2().ToString(), (missile.Warheads.InterceptorMaxDamage*MissileSize.H.IntercDamageTaken).R2().ToString()), () => _blueprint.Warheads.IsInterceptor);
            // Gives a range, not one value: maximum damage times the CRAM minimum and maximum
            // damage-taken constants, shown as "min-max".
            AddTableRow(table, 16, _locFile.Get("Row_InterceptDamCram", "Damage to 1-2m CRAMs", true), _locFile.Get("Row_InterceptDamCram_Tip", "Damage done to CRAM shells. Damage is directly proportional to shell diameter", true),
				missile => _locFile.Format("Row_InterceptDamCram_Format", "{0}-{1}", (missile.Warheads.InterceptorMaxDamage*CramConstants.MinInterceptorDamageTaken).R2().ToString(), (missile.Warheads.InterceptorMaxDamage*CramConstants.MaxInterceptorDamageTaken).R2().ToString()), () => _blueprint.Warheads.IsInterceptor);
		}


		/// <summary>
		/// Sixteen rows are reserved for indexes 0 to 15. Air rows depend on IsMissile, water rows
		/// on IsTorpedo, and the base turn rate on IsBomb.
		/// </summary>
		private void CreateFlightStatSegment()
		{
            ScreenSegmentTable table = GetNewTableSegment(_locFile.Get("Table_FlightCharacteristics", "Flight characteristics", true), 16);
			// Speed and turn-rate estimates are sampled at altitudes 0 and 300 to fill the paired
			// rows below.
			AddTableRow(table, 0, _locFile.Get("Row_MaxSpeed0", "Max speed (0m)", true), _locFile.Get("Row_MaxSpeed0_Tip", "Max speed at ground level", true),
				missile => _locFile.Format("Row_MaxSpeed_Format", "{0}m/s", missile.MovementInfo.MaxSpeedEstimate(0).R1()), () => _blueprint.IsMissile);
			AddTableRow(table, 1, _locFile.Get("Row_MaxSpeed300", "Max speed (300m)", true), _locFile.Get("Row_MaxSpeed300_Tip", "Max speed at 300m altitude", true),
                missile => _locFile.Format("Row_MaxSpeed300_Format", "{0}m/s", missile.MovementInfo.MaxSpeedEstimate(300).R1()), () => _blueprint.IsMissile);
            AddTableRow(table, 2, _locFile.Get("Row_Turnrate0", "Turnrate (0m)", true), _locFile.Get("Row_Turnrate0_Tip", "Max turning rate at max speed and at ground level", true),
                missile => _locFile.Format("Row_Turnrate0_Format", "{0}°/s", missile.MovementInfo.TurnRateEstimate(0, false).R1()), () => _blueprint.IsMissile);
            AddTableRow(table, 3, _locFile.Get("Row_Turnrate300", "Turnrate (300m)", true), _locFile.Get("Row_Turnrate300_Tip", "Max turning rate at max speed and at 300m altitude", true),
                missile => _locFile.Format("Row_Turnrate300_Format", "{0}°/s", missile.MovementInfo.TurnRateEstimate(300,false).R1()),() => _blueprint.IsMissile);
			// The second argument true includes the turning thrusters. These rows, like the
			// thruster fuel rows at 14 and 15, also need TurnFuelPerSec above zero.
			AddTableRow(table, 4, _locFile.Get("Row_TurnrateWithThrusters0", "Turnrate with thrusters (0m)", true), _locFile.Get("Row_TurnrateWithThrusters0_Tip", "Max turning rate using all turning thrusters at max speed and at ground level", true),
                missile => _locFile.Format("Row_TurnrateWithThrusters_Format", "{0}°/s", missile.MovementInfo.TurnRateEstimate(0, true).R1()), () => _blueprint.IsMissile && _blueprint.TurnFuelPerSec > 0);
			AddTableRow(table, 5, _locFile.Get("Row_TurnrateWithThrusters300", "Turnrate with thrusters (300m)", true), _locFile.Get("Row_TurnrateWithThrusters300_Tip", "Max turning rate using all turning thrusters at max speed and at 300m altitude", true),
                missile => _locFile.Format("Row_TurnrateWithThrusters300_Format", "{0}°/s", missile.MovementInfo.TurnRateEstimate(300, true).R1()), () => _blueprint.IsMissile && _blueprint.TurnFuelPerSec > 0);
			AddTableRow(table, 6, _locFile.Get("Row_MaxSpeedWater", "Max speed (water)", true), _locFile.Get("Row_MaxSpeedWater_Tip", "Max speed in water", true),
				missile =>_locFile.Format("Row_MaxSpeedWater_Format", "{0}m/s", missile.MovementInfo.MaxWaterSpeedEstimate.R1()), () => _blueprint.IsTorpedo);
			AddTableRow(table, 7, _locFile.Get("Row_TurnrateWater", "Turnrate (water)", true), _locFile.Get("Row_TurnrateWater_Tip", "Max turning rate at max speed, in water", true),
				missile => _locFile.Format("Row_TurnrateWater_Format", "{0}°/s", missile.MovementInfo.MaxWaterTurnRateEstimate.R1()), () => _blueprint.IsTorpedo);
			// Only bombs show this row, and it reads MaxTurnRateEstimate with no altitude
			// argument.
			AddTableRow(table, 8, _locFile.Get("Row_BaseTurnrate", "Base turnrate", true), _locFile.Get("Row_BaseTurnrate_Tip", "Base turning rate", true),
                missile => _locFile.Format("Row_BaseTurnrate_Format", "{0}°/s", missile.MovementInfo.MaxTurnRateEstimate.R1()), () => _blueprint.IsBomb);
			// Fuel is the only flight row whose condition checks an amount instead of the
			// blueprint type.
			AddTableRow(table, 9, _locFile.Get("Row_Fuel", "Fuel", true), _locFile.Get("Row_Fuel_Tip", "Amount of fuel the missile carries", true), missile => _locFile.Format("Row_Fuel_Format", "{0}", missile.Fuel.R0().ToString()), () => _blueprint.Fuel > 0);
			// Fuel per second is printed with plain ToString, with no R call and no unit.
			AddTableRow(table, 10, _locFile.Get("Row_Fuel/s", "Fuel/s", true), _locFile.Get("Row_Fuel/s_Tip", "Amount of fuel the thruster uses", true), missile => missile.FuelPerSec.ToString(),() => _blueprint.IsMissile);
			AddTableRow(table, 11, _locFile.Get("Row_ThrustDur", "Thrust duration", true), _locFile.Get("Row_ThrustDur_Tip", "Fuel carried by the missile lasts this long", true), missile => _locFile.Format("Row_ThrustDur_Format", "{0}s", missile.ThrustTime.R1()),  () => _blueprint.IsMissile);
			AddTableRow(table, 12, _locFile.Get("Row_WaterFuel/s", "Water fuel/s", true), _locFile.Get("Row_WaterFuel/s_Tip", "Amount of fuel the propeller uses", true), missile => missile.FuelPerSecWater.ToString(), () => _blueprint.IsTorpedo);
			AddTableRow(table, 13, _locFile.Get("Row_WaterThrustDur", "Water thrust duration", true), _locFile.Get("Row_WaterThrustDur_Tip", "Fuel carried by the torpedo lasts this long in water", true), missile => _locFile.Format("Row_WaterThrustDur_Format", "{0}s", missile.ThrustTimeWater.R1()), () => _blueprint.IsTorpedo);
            AddTableRow(table, 14, _locFile.Get("Row_TurningThrusterFuel", "Turning thruster fuel", true), _locFile.Get("Row_TurningThrusterFuel_Tip", "Total fuel available for the turning thrusters", true), missile => missile.TurnFuel.R0().ToString(), () => _blueprint.IsMissile && _blueprint.TurnFuelPerSec > 0);
			AddTableRow(table, 15, _locFile.Get("Row_TurningThrusterFuel/s", "Turning thruster fuel/s", true), _locFile.Get("Row_TurningThrusterFuel/s_Tip", "Amount of fuel the turning thrusters use per second", true), missile => missile.TurnFuelPerSec.R0().ToString(), () => _blueprint.IsMissile && _blueprint.TurnFuelPerSec > 0);
        }

		/// <summary>
		/// Ten rows are reserved for indexes 0 to 9. Unlike the other builders, these getters
		/// ignore their argument and read _blueprint directly.
		/// </summary>
		private void CreateDetectionStatSegment()
		{
			var table = GetNewTableSegment(_locFile.Get("Table_Detection", "Detection", true), 10);
			// Hides the whole table unless a seeker type is set or any decoy or simulator signal
			// strength is positive. Each row still has its own condition.
			table.SetConditionalDisplay(() => _blueprint.Detection.DetectionType != null || _blueprint.Detection.HeatSignalStrength > 0 || _blueprint.Detection.RadarSignalStrength > 0 || _blueprint.Detection.SonarSignalStrength > 0);
			// ToString is called on DetectionType, and the row's condition requires DetectionType
			// to be non-null before it is shown.
			AddTableRow(table, 0, _locFile.Get("Row_DetectedSignals", "Detected signals", true), _locFile.Get("Row_DetectedSignals_Tip", "What type of signal the seeker will lock onto.\nYou can check your craft's detection signature in building mode, by cycling through the different detection views (default key is 'semicolon').", true),
			            missile => _locFile.Format("Row_DetectedSignals_Format", "{0}", _blueprint.Detection.DetectionType.ToString()), () => _blueprint.Detection.DetectionType != null);
			// Both angle rows hide when their angle is exactly zero.
			AddTableRow(table, 1, _locFile.Get("Row_MinDetecAngle", "Minimum detection angle", true), _locFile.Get("Row_MinDetecAngle_Tip", "The seeker can't see objects that are at an angle lower than this from its forward direction", true),
                missile => _locFile.Format("Row_MinDetecAngle_Format", "{0}°", _blueprint.Detection.MinDetectionAngle), () => _blueprint.Detection.MinDetectionAngle != 0);
			AddTableRow(table, 2, _locFile.Get("Row_MaxDetecAngle", "Maximum detection angle", true), _locFile.Get("Row_MaxDetecAngle_Tip", "The seeker can't see objects that are at an angle higher than this from its forward direction", true),
                missile => _locFile.Format("Row_MaxDetecAngle_Format", "{0}°", _blueprint.Detection.MaxDetectionAngle), () => _blueprint.Detection.MaxDetectionAngle != 0);
			// The tooltip is built by joining four localised pieces; the later pieces start with a
			// newline so each one begins on its own line.
			AddTableRow(table, 3, _locFile.Get("Row_MinSigStrengthReq", "Minimal signal strength threshold", true), _locFile.Get("Row_MinSigStrengthReq_Tip", "Signals must be at least this strong to be detected by the seeker.", true) + _locFile.Get("Row_MinSigStrengthReq_Tip_2", "\nYour craft's detection signature can be found in build mode, by cycling through the different detection views (default key is 'semicolon').", true) + _locFile.Get("Row_MinSigStrengthReq_Tip_3", "\nYou can also use the avatar's 'Detection Viewer' skill from 'Avatar Items' on the character sheet.", true) + _locFile.Get("Row_MinSigReqStrength_Tip_4", "\n1m detection range = 1 signal strength at point blank range from that angle.", true),
				missile => _locFile.Format("Row_MinSigStrengthReq_Format", "{0}", _blueprint.Detection.DetectionThreshold), () => _blueprint.Detection.DetectionType != null);
			// The multipliers are shown as percentages, so a range of 0.25 to 0.5 reads "25% -
			// 50%".
			AddTableRow(table, 4, _locFile.Get("Row_DecoyMissSigRed", "Decoy missile signal strength randomly reduced to", true), _locFile.Get("Row_DecoyMissSigRed_Tip", "Guidance components try to filter out decoy missiles, reducing their signal strength. ", true) + _locFile.Get("Row_DecoyMissSigRed_Tip_2", "Adding a signal processor helps in the process, improving the reduction.", true),
				missile => _locFile.Format("Row_DecoyMissSigRed_Format", "{0}% - {1}%", (_blueprint.Detection.MinDecoyStrengthMultiplier * 100).R1(), (_blueprint.Detection.MaxDecoyStrengthMultiplier * 100).R1()), () => _blueprint.Detection.DetectionType != null);
			// The seeker's falloff is sampled at four fixed distances, each times 100 and shown as
			// one slash-separated percentage list.
			AddTableRow(table, 5, _locFile.Get("Row_SigStrengthMod", "Signal strength modifier at 500/1000/2000/5000m range", true), _locFile.Get("Row_SigStrengthMod_Tip", "A target's signal strength gets lower the further it is from the missile", true),
				missile => _locFile.Format("Row_SigStrengthMod_Format", "{0}/{1}/{2}/{3}%", (100 * _blueprint.Detection.Seeker.GetFalloffAtRange(500)).R0(), (100 * _blueprint.Detection.Seeker.GetFalloffAtRange(1000)).R0(),
				                            (100* _blueprint.Detection.Seeker.GetFalloffAtRange(2000)).R0(), (100*_blueprint.Detection.Seeker.GetFalloffAtRange(5000)).R0()), () => _blueprint.Detection.DetectionType != null);
			// The first figure, 100, is fixed in the format string. The other two come from the
			// seeker's angle modifier at half and at the full MaximumAngleOffNose, times 100.
			AddTableRow(table, 6, _locFile.Get("Row_TargetPriorityMod", "Target priority modifier at 0/half/max angle", true), _locFile.Get("Row_TargetPriorityMod_Tip", "Missile locks onto the highest priority target it finds", true)+_locFile.Get("Row_TargetPriorityMod_Tip_2", "\nTarget priority = SIGNAL_STRENGTH_AT_CURRENT_RANGE * ANGLE_MODIFIER", true) + _locFile.Get("Row_TargetPriorityMod_Tip_3", "\nAngle only modifies the priority, if signal strength at range > threshold it'll be detected at any angle within the seeker's vision angles", true),
				missile => _locFile.Format("Row_TargetPriorityMod_Format", "100/{0}/{1}%", (100*_blueprint.Detection.Seeker.GetAngleModifier(_blueprint.Detection.Seeker.MaximumAngleOffNose / 2)).R1(),
			                            (100*_blueprint.Detection.Seeker.GetAngleModifier(_blueprint.Detection.Seeker.MaximumAngleOffNose)).R1()), () => _blueprint.Detection.DetectionType != null);
            // The three signal-strength rows show raw values, and each is gated by its own value
            // being positive, the same values the table-level condition checks.
            AddTableRow(table, 7, _locFile.Get("Row_MaxHeatDecoyStrength", "Max heat decoy signal strength", true), _locFile.Get("Row_MaxHeatDecoyStrength_Tip", "Heat signature if all flares are active.\n800 is the same as a huge jet engine that reaches its max 800 C° or a vehicle that reports 800m heat detection range in the build view.", true),
				missile => _locFile.Format("Row_MaxHeatDecoyStrength_Format", "{0}", _blueprint.Detection.HeatSignalStrength),() => _blueprint.Detection.HeatSignalStrength > 0);
            AddTableRow(table, 8, _locFile.Get("Row_MaxRadarSimStrength", "Max radar simulator signal strength", true), _locFile.Get("Row_MaxRadarSimStrength_Tip", "Radar signature if all radar target simulators/buoys are active.\n250 is the same as a vehicle that reports 250m radar detection range in the build view.\nFor reference, that's a 10x10m metal wall at a 90° angle.", true),
				missile => _locFile.Format("Row_MaxRadarSimStrength_Format", "{0}", _blueprint.Detection.RadarSignalStrength), () => _blueprint.Detection.RadarSignalStrength > 0);
            AddTableRow(table, 9, _locFile.Get("Row_MaxSonarSimStrength", "Max sonar simulator signal strength", true), _locFile.Get("Row_MaxSonarSimStrength_Tip", "Sonar signature if all sonar target simulators/buoys are active.\n500 is the same as a vehicle that reports 500m sonar detection range in the build view.\nFor reference, that's a 10x10m metal wall at a 90° angle.", true),
				missile => _locFile.Format("Row_MaxSonarSimStrength_Format", "{0}", _blueprint.Detection.SonarSignalStrength), () => _blueprint.Detection.SonarSignalStrength > 0);
		}

		/// <summary>
		/// Puts the label in column 0 and the value in column 1 of the given row. The row index
		/// must fall within the row count given to GetNewTableSegment. When condition is null, no
		/// display function is set and the row has no condition of its own.
		/// </summary>
		private void AddTableRow(ScreenSegmentTable table, int row, string name, string toolTip, Func<MissileBlueprint, string> getter, Func<bool> condition = null)
		{
			// The label wraps the name in bold tags through a localised format and carries the
			// tooltip text.
			StringDisplay label = new StringDisplay(M.m(_locFile.Format("Cell1Display", "<b>{0}:</b>", name)), M.m(new ToolTip(toolTip, 500f)));
			// The blueprint is read from _focus once, here, and handed to the display; the getter
			// is called with that object rather than with the _blueprint property.
			SubjectiveDisplay<MissileBlueprint> value = new SubjectiveDisplay<MissileBlueprint>(_focus.MissileBlueprint, M.m(getter));
			// The same condition goes on both cells so that a hidden row never leaves a stray
			// label or value behind.
			if (condition != null)
			{
				label.SetConditionalDisplayFunction(condition);
				value.SetConditionalDisplayFunction(condition);
			}

			table.AddInterpretter(label, row, 0);
			table.AddInterpretter(value, row, 1);
		}

		/// <summary>
		/// Adds a standard segment holding the bold title, then creates a separate two-column table
		/// segment and returns only the table for AddTableRow to fill.
		/// </summary>
		private ScreenSegmentTable GetNewTableSegment(string title, int rows)
		{
		    var segment = CreateStandardSegment();
		    segment.AddInterpretter(StringDisplay.Quick(_locFile.Format("SegmentDisplay", "<b>{0}</b>", title)));
		    // The row count fixes how many rows are reserved, so callers pass at least one more
		    // than their highest row index.
		    var table = CreateTableSegment(2, rows);
		    table.eTableOrder = ScreenSegmentTable.TableOrder.VERTICAL;
			table.RowDrawingGap = 0;
			// Gives the label column 70% of the width and the value column 30%.
			table.SetColumnFractionalWidths(0.7f, 0.3f);
            table.SqueezeTable = false;
			// The background style comes from the shared console style instance, so every stats
			// table uses the same background.
			table.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentBrightBackground.Style;
			return table;
		}
	}
}
