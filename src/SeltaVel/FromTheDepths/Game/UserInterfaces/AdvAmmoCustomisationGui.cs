/*
 * Runs the in-game editor window for a custom cannon shell. It lists the shell's current modules
 * and offers new ones filtered by placement rules. It shows sliders for the selected module, a 3D
 * preview of the shell, and a statistics panel. Each frame, OnGui draws the tab bar, then the
 * editor, then the stats, all reading the shell model of the focused controller's node. Module
 * changes go through the part lister's callbacks into that model, and the stats are recomputed
 * every frame at the diameter chosen on the inspection slider. A static flag carries a picked
 * tracer colour from the colour picker back into the flare module's parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using UnityEngine;
using SeltaVel;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.ObjViewer;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Game.Pools;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	/// <summary>
	/// Singleton window bound to an AdvAmmoController (the base class's _focus). Every panel below
	/// reads and writes that controller's node shell model, so a window is only meaningful while a
	/// controller is focused.
	/// </summary>
	public class AdvAmmoCustomisationGui : SingletonObjectGui<AdvAmmoController>
	{
		/// <summary>
		/// Holds the single Edit tab that the tab bar can select.
		/// </summary>
		private enum Tabs
		{
			Edit
		}

		/// <summary>
		/// Draws both the current-module list and the selectable-module list, and remembers the
		/// hovered and selected modules that the info and customisation panels read.
		/// </summary>
		private PartListingGuiModule<ShellModule> _partLister;

		/// <summary>
		/// Localisation file that supplies every label and tooltip here. Each lookup passes a key
		/// plus an English fallback string.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Backing field for Instance. It is null until first use and again after TearDown.
		/// </summary>
		private static AdvAmmoCustomisationGui _instance;

		/// <summary>
		/// Scroll position of the part-info panel, kept across frames so the view doesn't jump back
		/// to the top.
		/// </summary>
		private Vector2 _infoScroll;

		/// <summary>
		/// Layout data for the window: panel rectangles, styles and the preview camera distance,
		/// fetched once in the constructor.
		/// </summary>
		private SO_AdvAmmoCustomisationGui _s;

		private AdvAmmoCustomisationGui.Tabs _tab = AdvAmmoCustomisationGui.Tabs.Edit;

		/// <summary>
		/// Colour object handed to the tracer colour picker. Because ColorClass is a class, the
		/// picker and this window share the same instance.
		/// </summary>
		private ColorClass _tracerColor = new ColorClass();

		/// <summary>
		/// Set to true when the tracer colour in _tracerColor should be written into the flare
		/// module's parameters on the next draw. Gui_CustomiseOurPart clears it after copying.
		/// </summary>
		public static bool _mustUpdateTracerColor;

		/// <summary>
		/// Loads the localisation file once, before any instance or static member is used.
		/// </summary>
		static AdvAmmoCustomisationGui()
		{
			AdvAmmoCustomisationGui._instance = null;
			AdvAmmoCustomisationGui._mustUpdateTracerColor = false;
			AdvAmmoCustomisationGui._locFile = Loc.GetFile("APS_AmmoCustomiserGUI");
		}

		/// <summary>
		/// Creates the window lazily on first access. Later accesses return the same object until
		/// TearDown clears it.
		/// </summary>
		public static AdvAmmoCustomisationGui Instance
		{
			get
			{
				return AdvAmmoCustomisationGui._instance ?? (AdvAmmoCustomisationGui._instance = new AdvAmmoCustomisationGui());
			}
		}

		/// <summary>
		/// Clearing the static reference after base teardown means the next Instance access builds
		/// a fresh window, with re-registered events and a new part lister.
		/// </summary>
		protected override void TearDown()
		{
			base.TearDown();
			AdvAmmoCustomisationGui._instance = null;
		}

		/// <summary>
		/// Private so that Instance is the only way to create the window. Sets up the layout, event
		/// registration and part lister with its name and tooltip accessors, placement categories,
		/// change callback and placement rule.
		/// </summary>
		private AdvAmmoCustomisationGui()
		{
			this._s = LazyLoader.AdvAmmoCustomisationGui.Get();
			base.RegisterWithEvents();
			this._partLister = new PartListingGuiModule<ShellModule>() { FnGetName = delegate(ShellModule t)
			{
				return t.Name;
			}, FnGetToolTip = delegate(ShellModule t)
			{
				return t.Description;
			} };
			// The first category accepts every module. The four that follow filter on a single
			// ShellPlacement value each.
			this._partLister.CategoryManager.Add(new PartCategory<ShellModule>(AdvAmmoCustomisationGui._locFile.Get("String_AllParts", "All parts", true), AdvAmmoCustomisationGui._locFile.Get("String_AllParts_Tip", "Display all modules", true), (ShellModule t) => true));
			this._partLister.CategoryManager.Add(new PartCategory<ShellModule>(AdvAmmoCustomisationGui._locFile.Get("String_Casing", "Casing", true), AdvAmmoCustomisationGui._locFile.Get("String_Casing_Tip", "Propellant sits in the casing at the rear most section of the shell", true), (ShellModule t) => t.Placement == ShellPlacement.Casing));
			this._partLister.CategoryManager.Add(new PartCategory<ShellModule>(AdvAmmoCustomisationGui._locFile.Get("String_ShellRearOnly", "Shell rear only", true), AdvAmmoCustomisationGui._locFile.Get("String_ShellRearOnly_Tip", "Modules that fit at the back of a shell only", true), (ShellModule t) => t.Placement == ShellPlacement.ShellRear));
			this._partLister.CategoryManager.Add(new PartCategory<ShellModule>(AdvAmmoCustomisationGui._locFile.Get("String_ShellMiddle", "Shell middle", true), AdvAmmoCustomisationGui._locFile.Get("String_ShellMiddle_Tip", "Modules that can go in the middle or rear of a shell", true), (ShellModule t) => t.Placement == ShellPlacement.ShellAny));
			this._partLister.CategoryManager.Add(new PartCategory<ShellModule>(AdvAmmoCustomisationGui._locFile.Get("String_ShellNoseOnly", "Shell nose only", true), AdvAmmoCustomisationGui._locFile.Get("String_ShellNoseOnly_Tip", "Modules that fit at the nose of a shell only", true), (ShellModule t) => t.Placement == ShellPlacement.ShellFront));
			// Selecting a module in the lister is routed to ChangePart with the index the lister
			// chose.
			this._partLister.FnChangePart = new Action<int, ShellModule>(this.ChangePart);
			// Decides whether a module may go at a given index of the current module list. The
			// first matching rule wins. Example with [Casing, Casing, HE, Nose] (Count 4): a
			// casing at index 2 passes, since the last casing is at 1 and 2 <= 2. A casing at
			// index 3 fails, because index 3 is Count-1 and only front/any modules pass there. A
			// nose-only module passes only at index 4.
			this._partLister.FnPartAllowed = delegate(ShellModule part, int indexSelected)
			{
				List<ShellModule> partList = this._focus.Node.CustomShellModel.GetPartList();
				bool result = false;
				// The slot of the current last module accepts only front-only or any-position
				// modules. This check comes first, so it overrides the casing and rear rules
				// below. For an empty list Count-1 is -1, so this branch never matches.
				if (indexSelected == partList.Count - 1)
				{
					result = (part.Placement == ShellPlacement.ShellFront || part.Placement == ShellPlacement.ShellAny);
				}
				else if (part.Placement == ShellPlacement.ShellFront)
				{
					// A nose-only module is allowed only at index Count, one past the last
					// existing module.
					result = (indexSelected == partList.Count);
				}
				else if (part.Placement == ShellPlacement.Casing)
				{
					// A casing must sit no further forward than directly after the last existing
					// casing. With no casing, FindLastIndex returns -1, so only index 0 passes.
					int lastCasingIndex = partList.FindLastIndex((ShellModule t) => t.Placement == ShellPlacement.Casing);
					result = (indexSelected <= lastCasingIndex + 1);
				}
				else if (part.Placement == ShellPlacement.ShellRear && indexSelected > 0 && partList[indexSelected - 1].Placement != ShellPlacement.ShellRear && partList[indexSelected - 1].Placement != ShellPlacement.Casing)
				{
					// A rear-only module is rejected when the module just before it is neither
					// rear-only nor a casing. At index 0 there is no predecessor, so this rule
					// does not apply.
					result = false;
				}
				else
				{
					// Everything else is allowed, including any-position modules away from the
					// last slot and rear-only modules right after a casing or another rear module.
					result = true;
				}
				return result;
			};
		}

		/// <summary>
		/// Writes the chosen module into the focused node's shell model. The preview mesh and
		/// validity sign shown in Gui_EditTab come from the focused controller.
		/// </summary>
		private void ChangePart(int partIndex, ShellModule part)
		{
			this._focus.Node.CustomShellModel.ChangePart(partIndex, part);
		}

		public override void SetGuiSettings()
		{
			base.GuiSettings.QGui = true;
		}

		/// <summary>
		/// Called every GUI frame. The tab bar is drawn first, then the editor, then the stats
		/// panel, which builds a shell from the current module list.
		/// </summary>
		public override void OnGui()
		{
			this.Gui_TabSelection();
			if (this._tab == AdvAmmoCustomisationGui.Tabs.Edit)
			{
				this.Gui_EditTab();
			}
			else
			{
				this.Gui_EditTab();
			}
			this.Gui_ShellStats();
		}

		/// <summary>
		/// Builds the statistics panel for the shell at the inspection diameter, with two slider
		/// areas on top and three columns of attribute boxes below. Every value is recomputed each
		/// frame from the module list, so edits show up immediately.
		/// </summary>
		private void Gui_ShellStats()
		{
			// The slider stores millimetres and the lookup takes metres, so 120 mm becomes 0.12.
			ShellModel shellAtDiameter = this._focus.GetShellAtDiameter(this._focus.DataUI.InspectionDiameter.Us * 0.001f, 1f);
			// With no shell available at this diameter, the whole panel is skipped for this frame.
			if (shellAtDiameter == null)
			{
				return;
			}
			GUILayout.BeginArea(this._s.R_ShellStatisticsPanel, AdvAmmoCustomisationGui._locFile.Get("AreaTitle_ShellStatistics", "Shell Statistics (<color=cyan>gauge slider is for reference only!</color>)", true), GUI.skin.window);
			GUILayout.BeginArea(this._s.R_Sliders1, "");
			// GUISliders settings are static and shared by every slider drawn afterwards, so each
			// area sets its own decimals, widths and margin before drawing.
			GUISliders.DecimalPlaces = 0;
			GUISliders.TextWidth = 140;
			GUISliders.TotalWidthOfWindow = (int)this._s.R_Sliders1.width;
			GUISliders.UpperMargin = 0;
			this._focus.DataUI.InspectionDiameter.Us = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_ShellDiameter", "Shell Diam. [mm]", true), this._focus.DataUI.InspectionDiameter.Us, 18f, 500f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ShellDiameter_Tip", "The diameter of the shell affects the stats. Use this slider to view the stats of the shell for all possible shell diameters. ", true), 200f));
			// Gathers the shell diameter of every firing piece on the construct and marks them on
			// the diameter slider. The 0.018–0.5 m range matches the 18–500 mm slider.
			float[] barrelDiameters = this._focus.MainConstruct.iBlockTypeStorage.ApsFiringPieceStore.Blocks.Select((AdvCannonFiringPiece t) => t.BarrelSystem.ShellDiameter).ToArray<float>();
			GUISliders.DisplayMeasurements(0, barrelDiameters, barrelDiameters.Length, 0.018f, 0.5f);
			GUILayout.EndArea();
			// Rail draw gets its own area, and the slider settings are set again so nothing from
			// the diameter area carries over.
			GUILayout.BeginArea(this._s.R_Sliders2, "");
			GUISliders.DecimalPlaces = 0;
			GUISliders.TextWidth = 140;
			GUISliders.TotalWidthOfWindow = (int)this._s.R_Sliders2.width;
			GUISliders.UpperMargin = 0;
			this._focus.DataUI.RailgunDraw.Us = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_RailDraw", "Rail draw [-]", true), this._focus.DataUI.RailgunDraw.Us, 0f, 200000f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_RailDraw_Tip", "The railgun draw in units of railgun charge.", true), 200f));
			GUILayout.EndArea();
			GUILayout.Space(40f);
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			GUILayout.BeginVertical(new GUILayoutOption[0]);
			// The slider can exceed what the shell tolerates, so the value is clamped. Slider 5000
			// with MaxRailDraw 3000 gives 3000, which then feeds velocity, power and recoil.
			float railDraw = Mathf.Min(this._focus.DataUI.RailgunDraw.Us, shellAtDiameter.Propellant.MaxRailDraw);
			// muzzleVelocity is the muzzle velocity. Kinetic damage, armour pierce and effective range below
			// are all worked out from this one value.
			float muzzleVelocity = shellAtDiameter.Propellant.SpeedModifier * shellAtDiameter.Propellant.GetBaseSpeedWithRailDraw(railDraw);
			float estimatedPower = shellAtDiameter.GetEstimatedPower(railDraw);
			// Firepower one intake contributes: shell power divided by the intake time.
			float firepowerPerIntake = estimatedPower / shellAtDiameter.Propellant.IntakeTime;
			float armourPiercingModifier = shellAtDiameter.ArmourPierce.ArmourPiercingModifier;
			float speedModifier = shellAtDiameter.Propellant.SpeedModifier;
			float kineticDamageModifier = shellAtDiameter.KineticDamage.KineticDamageModifier;
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedVelocity", "Expected Muzzle Velocity {0}[m/s]", new object[]
			{
				Mathf.Round(muzzleVelocity)
			}), AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedVelocity_Tip", "The muzzle velocity. Speed modifier of shell is {0}x", new object[]
			{
				Rounding.R2(speedModifier)
			}));
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_FirepowerPerIntake", "Firepower per intake {0}", new object[]
			{
				Rounding.R2(firepowerPerIntake)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_FirePowerPerIntake_Tip", "Each fully utilized ammo intake adds this much firepower(1 firepower = 1 small missile warhead/second worth of damage).", true));
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ShellPower", "Shell power {0}", new object[]
			{
				Rounding.R2(estimatedPower)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ShellPower_Tip", "Each shell does roughly this many small missile warhead's worth of damage.", true));
			// The inaccuracy line appears only when modules change accuracy; a modifier of 0.8
			// reads as 80%.
			if (shellAtDiameter.Accuracy.GetInaccuracyModifier() != 1f)
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ShellInaccuracy", "Shell inaccuracy changed to: {0}%", new object[]
				{
					Rounding.R0(100f * shellAtDiameter.Accuracy.GetInaccuracyModifier())
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ShellInaccuracy_Tip", "Shell parts change the base accuracy to this value.\nIsn't included in the barrel length for accuracy display.", true));
			}
			// Barrel length derives from the shell length without casing, while the full-burn
			// length below uses propellant amount and diameter.
			float barrelLengthForAccuracy = ShellConstants.OptimalBarrelLengthForShellLength(shellAtDiameter.Propellant.LengthOfShell);
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_LengthFor0.3", "Barrel length for 0.3° base inaccuracy: {0} [m]", new object[]
			{
				Rounding.R2(barrelLengthForAccuracy)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_LengthFor0.3_Tip", "Before any shell modifiers are applied.\nInaccuracy is 0.3 * (this_length / barrel_length)^0.4", true));
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_LengthForFullBurn", "Barrel length for full propellant burn: {0} [m]", new object[]
			{
				Rounding.R1(ShellConstants.OptimalBarrelLengthForPropellantLength(shellAtDiameter.Propellant.PropellantAmount, (float)shellAtDiameter.Diameter))
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_lengthForFullBurn_Tip", "This length of barrel will burn all the propellant and ensure the shell attains maximum muzzle velocity. Equation is 6 * propellantLength^0.75.", true));
			// Total shell length in millimetres, rounded with Rounding.R0.
			float shellLengthMm = Rounding.R0(1000f * shellAtDiameter.Propellant.TotalLength);
			// The rack size is TotalLength rounded up to whole metres, after taking off 0.0001 m
			// so that a shell up to 0.1 mm over a metre still fits the smaller rack. Example:
			// 1.2345 m gives ceil(1.2344) = 2, so the gap is 2000 minus the rounded millimetres.
			int rackGapMm = (int)Mathf.Ceil(shellAtDiameter.Propellant.TotalLength - 0.0001f) * 1000 - (int)shellLengthMm;
			// A gap of exactly 1000 means rounding dropped the length onto the whole metre below
			// the rack. For 1.0003 m the rack is 2 m and the rounded length is 1000, so one
			// decimal (1000.3) is shown instead to explain why the 1 m rack isn't enough.
			if (1000 == rackGapMm)
			{
				shellLengthMm = Rounding.R1(1000f * shellAtDiameter.Propellant.TotalLength);
			}
			// Shows the rack in metres, the full length, and the length without casing
			// (LengthOfShell) in millimetres.
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_RequiredRackSize", "{0}m shell rack for this {1}mm shell ({2}mm without casing)", new object[]
			{
				Mathf.Ceil(shellAtDiameter.Propellant.TotalLength - 0.0001f),
				shellLengthMm,
				Mathf.Round(shellAtDiameter.Propellant.LengthOfShell * 1000f)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_RequiredRackSize_Tip", "The length of ammo rack needed to house this shell at this shell diameter.", true));
			// Range is effective time times the clamped-draw muzzle velocity, so 5 s at 800 m/s
			// shows 4000 m.
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_TimeAndRange", "Effective time {0}s and range {1}m", new object[]
			{
				Rounding.R1(shellAtDiameter.EffectiveRange.GetEffectiveTime()),
				Rounding.R0(shellAtDiameter.EffectiveRange.GetEffectiveTime() * muzzleVelocity)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_TimeAndRange_Tip", "The time before drag will begin to affect the projectile and slow it down", true));
			GUILayout.EndVertical();
			GUILayout.BeginVertical(new GUILayoutOption[0]);
			// Cost per second per intake divides cost by reload time, so 10 material with a 4 s
			// reload gives 2.5/s.
			float materialCost = shellAtDiameter.AmmoCost.GetMaterialCost();
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_AmmoCost", "Material cost {0} ({1}/s per intake)", new object[]
			{
				Rounding.R1(materialCost),
				Rounding.R2(materialCost / shellAtDiameter.Propellant.ReloadTime)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_AmmoCost_Tip", "The cost in material of fabricating this shell at this gauge", true));
			// RPM per intake is 60 / ReloadTime, so a 4 s reload shows 15 RPM.
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ReloadTime", "Reload time {0}s ({1} RPM per intake)", new object[]
			{
				Rounding.R2(shellAtDiameter.Propellant.ReloadTime),
				Rounding.R2(60f / shellAtDiameter.Propellant.ReloadTime)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ReloadTime_Tip", "Time it takes to move a shell from autoloaders to the firing piece and from ammo intakes to autoloaders/clips", true));
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_CoolDown", "Barrel cooldown {0}[s]", new object[]
			{
				Rounding.R2(shellAtDiameter.Propellant.CooldownTime)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_CoolDown_Tip", "The cool down time will be increased if the propellant volume is increased.", true));
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_MaxRailDraw", "Maximum rail draw {0}", new object[]
			{
				Rounding.R1(shellAtDiameter.Propellant.MaxRailDraw)
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_MaxRailDraw_Tip", "Maximum rail energy that can be used without destroying the shell. Add rail casings to increase.", true));
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedRecoil", "Expected Recoil force {0}", new object[]
			{
				Rounding.R0((float)shellAtDiameter.Propellant.GetRecoil(railDraw))
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ExpectedRecoil_Tip", "The recoil force- will be modified by particular barrel types and increased by rail guns", true));
			// Shells whose kinetic damage is applied as melee damage get "thump" labels instead of
			// the kinetic/AP pair. Both branches show the same two computed values.
			if (!shellAtDiameter.KineticDamage.ApplyAsMeleeDamage())
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedKinetic", "Expected Kinetic Damage {0}", new object[]
				{
					Rounding.R0(shellAtDiameter.KineticDamage.GetKineticDamage(muzzleVelocity))
				}), AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedKinetic_Tip", "The kinetic damage done, directly proportional to shell speed.  Kinetic modifier of shell is {0}x", new object[]
				{
					Rounding.R2(kineticDamageModifier)
				}));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedAP", "Expected Armour Pierce {0}", new object[]
				{
					Rounding.R1(shellAtDiameter.ArmourPierce.GetArmourPiercing(muzzleVelocity))
				}), AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedAP_Tip", "The armour piercing value, directly proportional to shell speed. AP modifier of shell is {0}x", new object[]
				{
					Rounding.R2(armourPiercingModifier)
				}));
			}
			else
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedThump", "Expected Thump Damage {0}", new object[]
				{
					Rounding.R0(shellAtDiameter.KineticDamage.GetKineticDamage(muzzleVelocity))
				}), AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedThump_Tip", "The thump damage done, directly proportional to shell speed. Kinetic modifier of shell is {0}x", new object[]
				{
					Rounding.R2(kineticDamageModifier)
				}));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ThumpAP", "Thump Armour Pierce {0}", new object[]
				{
					Rounding.R1(shellAtDiameter.ArmourPierce.GetArmourPiercing(muzzleVelocity))
				}), AdvAmmoCustomisationGui._locFile.Format("Attribute_ThumpAP_Tip", "Thump damage ignores armour stacking bonuses and impact angle. AP modifier of shell is {0}x", new object[]
				{
					Rounding.R2(armourPiercingModifier)
				}));
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical(new GUILayoutOption[0]);
			// The third column shows only the effects the shell actually has; each block is gated
			// on a positive value or count.
			float explosionDamage = shellAtDiameter.ExplosiveCharges.GetExplosionDamage();
			if (explosionDamage > 0f)
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedHEDamage", "Expected explosive damage {0}", new object[]
				{
					Rounding.R0(explosionDamage)
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ExpectedHEDamage_Tip", "The general purpose explosive damage created when the shell is triggered", true));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedHERadius", "Expected explosive radius {0}[m]", new object[]
				{
					Rounding.R1(shellAtDiameter.ExplosiveCharges.GetExplosionRadius())
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ExpectedHERadius_Tip", "The general purpose explosive radius created when the shell is triggered", true));
			}
			float flakExplosionDamage = shellAtDiameter.ExplosiveCharges.GetFlakExplosionDamage();
			if (flakExplosionDamage > 0f)
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedFlakDamage", "Flak damage {0} (weak against armor)", new object[]
				{
					Rounding.R0(flakExplosionDamage)
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ExpectedFlakDamage_Tip", "The flak explosive damage created when the shell is triggered", true));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ExpectedFlakRadius", "Flak radius {0}[m]", new object[]
				{
					Rounding.R0(shellAtDiameter.ExplosiveCharges.GetFlakExplosionRadius())
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ExpectedFlakRadius_Tip", "The flak explosive radius created when the shell is triggered", true));
			}
			// HESH spalling is shown multiplied by the angle damage factor for the fixed
			// squash-head fragment angle, alongside the HESH thump damage with its constant AP.
			float spallingDamagePotential = shellAtDiameter.ExplosiveCharges.GetSpallingDamagePotential();

			if (spallingDamagePotential > 0f)
			{
				// Fixed angle multiplier applied to the spalling potential shown just below.
				float sd = FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.SquashFragAngle);
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_HESHSpall", "HESH Spalling base damage {0}[-]", new object[]
				{
					Rounding.R0(spallingDamagePotential * sd)
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_HESHSpall_Tip", "Total damage of frags spawned is this value divided by square root of the sum of the armor of blocks passed.\nAP of the frags spawned is double the armor of the block the spalling is generated from.", true));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_HESHThump", "HESH Thump damage {0} ({1} AP)", new object[]
				{
					Rounding.R0(shellAtDiameter.ExplosiveCharges.GetThumpDamage()),
					AdvCannonConstants.HeshThumpAp
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_HESHThump_Tip", "The kinetic thump damage created by the HESH explosion.", true));
			}
			// Per-fragment damage is scaled by the angle multiplier for the shell's average
			// fragment cone angle, matching the tooltip's note that wider cones do more damage.
			int fragCount = shellAtDiameter.ExplosiveCharges.GetFragCount();
			if (fragCount > 0)
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_FragCount", "Fragments {0}", new object[]
				{
					fragCount
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_FragCount_Tip", "The number of fragments created during the explosion", true));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_FragDamage", "Damage/fragment {0} ({1} AP)", new object[]
				{
					Rounding.R0(shellAtDiameter.ExplosiveCharges.GetFragDamage() * (float)FragGenerator.GetAngleDamageMultiplier(shellAtDiameter.ExplosiveCharges.GetFragAngle())),
					SharedWeaponConstants.FragAP
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_FragDamage_Tip", "The damage of the fragments. The higher the fragmentation cone angle, the higher the damage will be.", true));
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_FragAngle", "Fragment cone angle {0}°", new object[]
				{
					Rounding.R0(shellAtDiameter.ExplosiveCharges.GetFragAngle())
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_FragAngle_Tip", "The angle in which the fragments will spread. It's the average for all warheads in the shell", true));
			}
			// The HEAT line divides total fragment damage, scaled by the fixed HEAT-angle
			// multiplier, by the fragment count; the count is checked to be positive before
			// dividing. The secondary-warhead block below follows the same pattern.
			int highEnergyParticulateCount = shellAtDiameter.ExplosiveCharges.GetHighEnergyParticulateCount();
			if (highEnergyParticulateCount > 0)
			{
				float highEnergyPenetrationPerAc = shellAtDiameter.ExplosiveCharges.GetHighEnergyPenetrationPerAc();
				float highEnergyFragDamage = shellAtDiameter.ExplosiveCharges.GetHighEnergyFragDamage();
				float angleDamageMultiplier = FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.HeatFragAngle);
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_HEATPenMetric", "HEAT penetration metric {0}", new object[]
				{
					Rounding.R1(highEnergyPenetrationPerAc)
				}), SharedWeaponConstants.HeatPenetrationDescription);
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_HEATFragCount", "HEAT frag count {0} ({1} damage/{2} AP)", new object[]
				{
					highEnergyParticulateCount,
					Rounding.R0(highEnergyFragDamage * angleDamageMultiplier / (float)highEnergyParticulateCount),
					SharedWeaponConstants.HeatAP
				}), SharedWeaponConstants.HeatParticleDescription);
			}
			int highEnergyParticulateCountFromSecondaryWarhead = shellAtDiameter.ExplosiveCharges.GetHighEnergyParticulateCountFromSecondaryWarhead();
			if (highEnergyParticulateCountFromSecondaryWarhead > 0)
			{
				float highEnergyPenetrationPerAcFromSecondaryWarhead = shellAtDiameter.ExplosiveCharges.GetHighEnergyPenetrationPerAcFromSecondaryWarhead();
				float highEnergyFragDamageFromSecondaryWarhead = shellAtDiameter.ExplosiveCharges.GetHighEnergyFragDamageFromSecondaryWarhead();
				float secondaryAngleDamageMultiplier = FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.HeatFragAngle);
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_SecHEATPenMetric", "Secondary HEAT penetration metric {0}", new object[]
				{
					Rounding.R1(highEnergyPenetrationPerAcFromSecondaryWarhead)
				}), SharedWeaponConstants.HeatPenetrationDescription);
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_SecHEATFragCount", "Secondary HEAT frag count {0} ({1} damage/{2} AP)", new object[]
				{
					highEnergyParticulateCountFromSecondaryWarhead,
					Rounding.R0(highEnergyFragDamageFromSecondaryWarhead * secondaryAngleDamageMultiplier / (float)highEnergyParticulateCountFromSecondaryWarhead),
					SharedWeaponConstants.HeatAP
				}), SharedWeaponConstants.HeatParticleDescription);
			}
			float empDamage = shellAtDiameter.ExplosiveCharges.GetEmpDamage();
			if (empDamage > 0f)
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_EMPStrength", "EMP strength {0}", new object[]
				{
					Rounding.R0(empDamage)
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_EMPStrength_Tip", "The strength of the EMP spike.", true));
			}
			// Shown only when the multiplier is below 1, meaning the shell actually weakens
			// shields. A multiplier of 0.9 reads as 90%.
			float shieldDisruptionMultiplier = shellAtDiameter.ExplosiveCharges.GetShieldDisruptionMultiplier();
			if (shieldDisruptionMultiplier < 1f)
			{
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_ShieldReduction", "Shield strength reduced to {0}% current value", new object[]
				{
					Rounding.R1(100f * shieldDisruptionMultiplier)
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_ShieldReduction_Tip", "A multiplicatively stacking debuff on current shield strength.", true));
			}
			// The laser AP percentage comes from applying the shell's smoke strength alone to the
			// laser defence curve.
			float smokeAmount = shellAtDiameter.ExplosiveCharges.GetSmokeAmount();
			if (smokeAmount > 0f)
			{
				float laserApPercentLeft = 100f * LaserDamageHelper.APMultiplierForDefenseStrength(smokeAmount);
				this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_SmokeStrength", "Smoke strength {0} (laser AP reduced to {1}%)", new object[]
				{
					Rounding.R0(smokeAmount),
					Rounding.R2(laserApPercentLeft)
				}), AdvAmmoCustomisationGui._locFile.Get("Attribute_SmokeStrength_Tip", "Final smoke AP reduction is 300 / (SMOKE_STRENGTH ^ 1/3), where SMOKE_STRENGTH is the sum of the strength of all smokes that affect the laser.", true));
			}
			// Detection range combines diameter, shell length without casing and the modules'
			// detection modifier.
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("Attribute_DetectionRange", "Detection range {0}m", new object[]
			{
				Rounding.R0(ProjectileCalcs.DetectableRangeCalculation(shellAtDiameter.Diameter, shellAtDiameter.Propellant.LengthOfShell, shellAtDiameter.GetDetectionRangeModifier()))
			}), AdvAmmoCustomisationGui._locFile.Get("Attribute_DetectionRange_Tip", "The range below which a Munition Warner will detect this shell.", true));

			// Health is shown raw together with the constant projectile armour.
			this.DisplayAttribute(AdvAmmoCustomisationGui._locFile.Format("DisplayAttribute_Health", "Shell health {0} ({1} armor)", new object[]
			{
				shellAtDiameter.Health,
				SharedWeaponConstants.ProjectileArmor
			}), AdvAmmoCustomisationGui._locFile.Get("DisplayAttribute_Health_Desc", "The damage the shell can withstand before it is destroyed. This is a function of the volume of the shell and the particular modules within the shell.", true));

			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws one stat box. Its GUIContent tooltip is the box text itself, so GUI.tooltip equals
		/// text only while this box is hovered. In that case the real tooltip is sent to
		/// TipDisplayer; two boxes with identical text would share a tooltip.
		/// </summary>
		private void DisplayAttribute(string text, string tooltip)
		{
			GUILayout.Box(new GUIContent(string.Format("  {0}  ", text), text), new GUILayoutOption[0]);
			// Unity fills GUI.tooltip with the hovered control's tooltip, and here that tooltip is
			// the box's own text.
			if (GUI.tooltip == text)
			{
				TipDisplayer.Instance.SetTip(new ToolTip(tooltip, 200f));
			}
		}

		/// <summary>
		/// This builds the preview object. The viewer shows it until this window is no longer
		/// active. A material is assigned only when the lookup finds one, so otherwise
		/// the renderer keeps its default.
		/// </summary>
		private void SetObjectToView()
		{
			ObjViewer singleton = ObjViewer.GetSingleton();
			// Passing the MenuActive check as a lambda lets the viewer test it each frame rather
			// than once.
			singleton.BeginDisplay(null, this._s.R_ModelDisplayPanel, () => !this.MenuActive);
			GameObject displayedObject = singleton.GetDisplayedObject();
			// New renderer and filter components are added to the viewer's displayed object on
			// every call. The mesh is only set when the focused controller has a model, leaving an
			// empty filter otherwise.
			MeshRenderer meshRenderer = displayedObject.AddComponent<MeshRenderer>();
			MeshFilter meshFilter = displayedObject.AddComponent<MeshFilter>();
			if (this._focus.HasModel) meshFilter.mesh = this._focus.ShellModelPartsAndmesh.Mesh.Mesh;
			bool materialFound;
			MaterialDefinition materialDefinition = Configured.i.Materials.Find(this._focus.item.MaterialReference, out materialFound);
			if (materialFound)
			{
				meshRenderer.sharedMaterial = materialDefinition.Material;
			}
			// Sets the preview camera distance from the layout data after the object is built.
			ObjViewer.GetSingleton().DistanceFromCamera = this._s.DistanceFromCamera;
		}

		/// <summary>
		/// Builds the preview as soon as the window opens, so the model panel isn't empty on the
		/// first frame.
		/// </summary>
		public override void OnActivateGui()
		{
			this.SetObjectToView();
		}

		/// <summary>
		/// Draws the tab button and the exit button. Exit deactivates the window with the Requested
		/// reason.
		/// </summary>
		private void Gui_TabSelection()
		{
			GUILayout.BeginArea(this._s.R_TabSelectPanel, "", GUI.skin.window);
			GuiCommon.SubTabButton(AdvAmmoCustomisationGui._locFile.Get("Button_EditShell", "Edit Shell", true), this._tab == AdvAmmoCustomisationGui.Tabs.Edit, delegate
			{
				this._tab = AdvAmmoCustomisationGui.Tabs.Edit;
			}, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Button_EditShell_Tip", "Edit the shell", true), 200f));
			GuiCommon.SubTabExitButton(AdvAmmoCustomisationGui._locFile.Get("Button_Exit", "Exit", true), delegate
			{
				this.DeactivateGui(GuiDeactivateType.Requested);
			}, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Button_Exit_Tip", "Close the GUI", true), 200f));
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws the editor: current modules, hover info, sliders for the selected module,
		/// selectable modules, preview refresh and the invalid-design sign.
		/// </summary>
		private void Gui_EditTab()
		{
			GUILayout.BeginArea(this._s.R_MainPanel, AdvAmmoCustomisationGui._locFile.Get("Area_ShellEditor", "Shell Editor", true), GUI.skin.window);
			// The current list is taken from the model each frame, so changes made through
			// ChangePart appear on the next draw.
			this._partLister.Gui_ListCurrentParts(this._s.R_CurrentPartPanel, this._focus.Node.CustomShellModel.GetPartList());
			this.Gui_ShowInfoOnPart();
			// Sliders appear only while a current module is selected, using the parameter stub at
			// that module's index.
			if (this._partLister.SelectedCurrentPart != null)
			{
				this.Gui_CustomiseOurPart(this._partLister.SelectedCurrentPart, this._focus.Node.CustomShellModel.GetParamFromIndex(this._partLister.SelectedCurrentPartIndex));
			}
			this._partLister.Gui_ListPossibleParts(this._s.R_SelectablePartPanel, ShellModuleDictionary.Instance.GetAllModulesTypes());
            
            // The mesh is reassigned every frame so the preview follows edits. If the viewer has
            // been emptied, the preview object is rebuilt first, because GetDisplayedObject and
            // GetComponent need it to exist.
            if (this._focus.HasModel)
			{
				if (ObjViewer.GetSingleton().IsEmpty) SetObjectToView();
				
				GameObject displayedObject = ObjViewer.GetSingleton().GetDisplayedObject();
				MeshFilter mf = displayedObject.GetComponent<MeshFilter>();
				mf.mesh = this._focus.ShellModelPartsAndmesh.Mesh.Mesh;
			}
			// The sign shows both when there is no model and when the model is invalid. Its
			// tooltip key "invalid" is matched against GUI.tooltip to show the explanation.
			if (!this._focus.HasModel || !this._focus.ShellModelPartsAndmesh.ShellValid)
			{
				GUI.Label(this._s.R_InvalidSign, new GUIContent(AdvAmmoCustomisationGui._locFile.Get("Label_InvalidDesign", "Invalid design", true), "invalid"), this._s.STYLE_InvalidSign);
				if (GUI.tooltip == "invalid")
				{
					TipDisplayer.Instance.SetTip(new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Tip_Invalid", "The shell design is invalid. Nose cones must be at the front, shell casing (propellant) at the back, and it might have at least one non shell casing component", true), 200f));
				}
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Shows details for one module. Priority goes to the hovered selectable module, then the
		/// hovered current module, then the selected selectable module. With none of these, a hint
		/// box is shown.
		/// </summary>
		private void Gui_ShowInfoOnPart()
		{
			GUILayout.BeginArea(this._s.R_MouseOverInfoArea, AdvAmmoCustomisationGui._locFile.Get("AreaTitle_PartInfo", "Part Info", true), GUI.skin.window);
			// Hovered modules take precedence, so moving the mouse over a list overrides the
			// selection shown here.
			ShellModule shellModule = this._partLister.MouseOverSelectablePart;
			if (shellModule == null)
			{
				shellModule = this._partLister.MouseOverCurrentPart;
			}
			if (shellModule == null)
			{
				shellModule = this._partLister.SelectedSelectablePart;
			}
			if (shellModule == null)
			{
				GUILayout.Box(AdvAmmoCustomisationGui._locFile.Get("Box_SelectOrMove", "Select a part or move your mouse over a part to show info", true), new GUILayoutOption[0]);
			}
			else
			{
				this._infoScroll = GUILayout.BeginScrollView(this._infoScroll, new GUILayoutOption[0]);
				GUILayout.Box(string.Format("<b>{0}:</b> {1}", shellModule.Name, shellModule.Description), new GUILayoutOption[0]);
				// Each modifier line is shown only when it differs from 1, the neutral value, so
				// plain modules show just name and description.
				if (shellModule.DetectabilityFactor != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_Detectability", "Detectability factor {0} (for enemy warning systems)", new object[]
					{
						shellModule.DetectabilityFactor
					}), new GUILayoutOption[0]);
				}
				if (shellModule.HealthModifier != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_ShellHealth", "Shell health changed by a factor of {0} (for protection from lasers anti munition systems)", new object[]
					{
						shellModule.HealthModifier
					}), new GUILayoutOption[0]);
				}
				if (shellModule.MaximumLength != 1f)
				{
					GUILayout.Box(new GUIContent(AdvAmmoCustomisationGui._locFile.Format("Box_MaxLength", "Maximum length of part {0}mm", new object[]
					{
						shellModule.MaximumLength * 1000f
					}), "maxlength"), new GUILayoutOption[0]);
				}
				// The max-length box carries the key "maxlength" as its tooltip. When hovered, the
				// gauge cap explanation is shown, with MaximumLength converted from metres to mm.
				if (GUI.tooltip == "maxlength")
				{
					TipDisplayer.Instance.SetTip(AdvAmmoCustomisationGui._locFile.Format("Tip_LengthCap", "Shells of gauge greater than {0}mm will have their {1} capped to {0}mm in length", new object[]
					{
						shellModule.MaximumLength * 1000f,
						shellModule.Name
					}));
				}
				if (shellModule.RelativeSpeedModifier != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_SpeedModifier", "Speed modifier {0}", new object[]
					{
						shellModule.RelativeSpeedModifier
					}), new GUILayoutOption[0]);
				}
				if (shellModule.RelativeArmourPiercing != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_APModifier", "Armour pierce modifier {0}", new object[]
					{
						shellModule.RelativeArmourPiercing
					}), new GUILayoutOption[0]);
				}
				if (shellModule.RelativeKineticDamage != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_KineticModifier", "Kinetic damage modifier {0}", new object[]
					{
						shellModule.RelativeKineticDamage
					}), new GUILayoutOption[0]);
				}
				if (shellModule.RelativeInaccuracyModifier != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_InaccuracyModifier", "Inaccuracy modifier {0}", new object[]
					{
						shellModule.RelativeInaccuracyModifier
					}), new GUILayoutOption[0]);
				}
				if (shellModule.HealthModifier != 1f)
				{
					GUILayout.Box(AdvAmmoCustomisationGui._locFile.Format("Box_HealthModifier", "Health modifier {0}", new object[]
					{
						shellModule.HealthModifier
					}), new GUILayoutOption[0]);
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Shows the sliders for the selected module's type and stores the results in the module's
		/// parameter stub. Edits go into a deep copy, and only its P1 and P2 are copied back at the
		/// end, so any slider value must end up in those two to be kept.
		/// </summary>
		private void Gui_CustomiseOurPart(ShellModule part, ShellModuleParamStub paramStub)
		{
			// Moves the stub's defaults to this module's defaults without changing current values,
			// so a stub reused across module types keeps its own settings.
			paramStub.P1.AlterDefaultWithoutModifyingCurrentValue(part.DefaultParameters.P1);
			paramStub.P2.AlterDefaultWithoutModifyingCurrentValue(part.DefaultParameters.P2);

            GUILayout.BeginArea(this._s.R_CustomisationArea, AdvAmmoCustomisationGui._locFile.Format("AreaTitle_CustomisePart", "Customise your <b>{0}</b>", new object[]
			{
				part.Name
			}), this._s.STYLE_CustomisationBox);
			// Static slider settings for this area. Branches below that need different precision
			// change DecimalPlaces before their sliders.
			GUISliders.UpperMargin = 30;
			GUISliders.DecimalPlaces = 1;
			GUISliders.TotalWidthOfWindow = (int)this._s.R_CustomisationArea.width;
			GUISliders.TextWidth = 160;

			var p1 = paramStub.P1;
			var p2 = paramStub.P2;
			// Sliders write into the copy's named properties; the stub itself changes only through
			// the P1/P2 assignments at the end.
			var moduleParams = paramStub.DeepCopy();
			
			// Each module type shows at most two sliders, at slots 0 and 1. Types not listed get
			// no sliders, and the copy-back then writes the unchanged values.
			if (part.Type == ShellModuleType.TimedFuse)
			{
				GUISliders.DecimalPlaces = 2;
				moduleParams.TimedFuseLength = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_TimedFuse", "Timed fuse [s]", true), moduleParams.TimedFuseLength, 0.05f, 60f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_TimedFuse_Tip", "The shell will automatically explode this many seconds after firing", true), 200f));
			}
			else if (part.Type == ShellModuleType.AltitudeFuse)
			{
				// Altitude limits follow the world's sensible altitude range rather than fixed
				// numbers.
				moduleParams.AltitudeToExplodeAbove = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_ExplodeAbove", "Explode above alt. [m]", true), moduleParams.AltitudeToExplodeAbove, WorldSpecification.i.BoardLayout.SensibleMinimumAltitude, WorldSpecification.i.BoardLayout.SensibleMaximumAltitude, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ExplodeAbove_Tip", "The shell will automatically explode above this altitude", true), 200f));
				moduleParams.AltitudeToExplodeBelow = GUISliders.DisplaySlider(1, AdvAmmoCustomisationGui._locFile.Get("Slider_ExplodeBelow", "Explode below alt. [m]", true), moduleParams.AltitudeToExplodeBelow, WorldSpecification.i.BoardLayout.SensibleMinimumAltitude, WorldSpecification.i.BoardLayout.SensibleMaximumAltitude, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ExplodeBelow_Tip", "The shell will automatically explode below this altitude", true), 200f));
			}
			else if (part.Type == ShellModuleType.FragWarhead)
			{
				moduleParams.FragConeAngle = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_ConeAngle", "Cone angle [deg]", true), moduleParams.FragConeAngle, 0f, 180f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ConeAngle_Tip", "The half cone angle of fragment dispersion. 180 will explode fragments into a complete sphere.", true), 200f));
				moduleParams.FragElevationAngleOffset = GUISliders.DisplaySlider(1, AdvAmmoCustomisationGui._locFile.Get("Slider_ElevOffset", "Elev. offset [deg]", true), moduleParams.FragElevationAngleOffset, -90f, 90f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ElevOffset_Tip", "The elevation offset of the cone. Useful for bursting up or down.", true), 200f));
			}
			else if (part.Type == ShellModuleType.FragHead)
			{
				moduleParams.FragConeAngle = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_ConeAngle_2", "Cone angle [deg]", true), moduleParams.FragConeAngle, 0f, 180f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ConeAngle_2_Tip", "The half cone angle of fragment dispersion. 180 will explode fragments into a complete sphere.", true), 200f));
				moduleParams.FragElevationAngleOffset = GUISliders.DisplaySlider(1, AdvAmmoCustomisationGui._locFile.Get("Slider_ElevOffset_2", "Elev. offset [deg]", true), moduleParams.FragElevationAngleOffset, -90f, 90f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ElevOffset_2_Tip", "The elevation offset of the cone. Useful for bursting up or down.", true), 200f));
			}
			else if (part.Type == ShellModuleType.ProximityFuse)
			{
				moduleParams.ProximityFuseDistance = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_ProxFuseDistance", "Prox fuse distance [m]", true), moduleParams.ProximityFuseDistance, 0f, 100f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_ProxFuseDistance_Tip", "The proximity fuse checks directly out in front and is pretty unreliable. It has a much higher chance of going off if the number is set high.", true), 200f));
			}
			else if (part.Type == ShellModuleType.PenetrationDepthFuse)
			{
				moduleParams.PenetrationDepthLength = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_DepthDistance", "Depth distance [m]", true), moduleParams.PenetrationDepthLength, 0f, 30f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_DepthDistance_Tip", "The penetration depth attained before the shell explodes. If the shell runs out of kinetic energy before this depth it will explode automatically", true), 200f));
				// First-surface time uses three decimals, then DecimalPlaces goes back to 1 so
				// later sliders aren't affected.
				GUISliders.DecimalPlaces = 3;
				moduleParams.TimeSinceFirstSurface = GUISliders.DisplaySlider(1, AdvAmmoCustomisationGui._locFile.Get("Slider_FirstSurface", "First surface time [s]", true), moduleParams.TimeSinceFirstSurface, 0f, 30f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_FirstSurface_Tip", "The shell will explode this many seconds after it hits it's first surface.", true), 200f));
				GUISliders.DecimalPlaces = 1;
			}
			else if (part.Type == ShellModuleType.InertialFuse)
			{
				moduleParams.AngleChangeBeforeExplode = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_AngleTolerance", "Angle tolerance [deg]", true), moduleParams.AngleChangeBeforeExplode, 0f, 180f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_AngleTolerance_Tip", "The angle the shell can be deflected at before the inertial fuse will trigger.", true), 200f));
			}
			else if (part.Type == ShellModuleType.VisibleFlare)
			{
				GUISliders.DecimalPlaces = 1;
				moduleParams.TracerWidth = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_Width", "Width multiplier[-]", true), moduleParams.TracerWidth, 0.5f, 10f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_Width_Tip", "The width of the flare, relative to a standard shell", true), 200f));
				GUILayout.Space(70f);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUILayout.Space(30f);

				// When the flag is set, the colour in the shared _tracerColor is copied into the
				// parameters before the reverse copy below. Without that order, the stored colour
				// would overwrite the new one. Clearing the flag lets later frames load the colour
				// from the parameters again.
				if (AdvAmmoCustomisationGui._mustUpdateTracerColor)
				{
					moduleParams.VisibleFlareRealColor = _tracerColor.TheColor;
					AdvAmmoCustomisationGui._mustUpdateTracerColor = false;
				}

				// Keeps the shared colour object in step with the parameters, so the picker opens
				// on the current colour and the swatch shows it.
				this._tracerColor.TheColor = moduleParams.VisibleFlareRealColor;
				if (GUILayout.Button(AdvAmmoCustomisationGui._locFile.Get("Button_Color", "Color", true), new GUILayoutOption[]
				{
					GUILayout.ExpandHeight(false)
				}))
				{
					// The picker receives the shared colour object, so the colour it edits is the
					// one read by the flag handling above.
					new TracerColorGUI().ActivateGui(this._tracerColor, GuiActivateType.SameMenuTier);
				}
				// The background colour is saved and restored around the swatch so its tint
				// doesn't carry over to later controls.
				Color backgroundColor = GUI.backgroundColor;
				GUI.backgroundColor = this._tracerColor.TheColor;
				GUILayout.Label("", "empty", new GUILayoutOption[]
				{
					GUILayout.Height(20f)
				});
				GUILayout.Label("", "buttonwhite", new GUILayoutOption[]
				{
					GUILayout.Height(20f)
				});
				GUI.backgroundColor = backgroundColor;
				GUILayout.Space(30f);
				GUILayout.EndHorizontal();
			}
			else if (part.Type == ShellModuleType.HeWarhead)
			{
				GUISliders.DecimalPlaces = 1;
				moduleParams.HeContributionToSpecialHead = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_SpecialFactor", "Special Factor [-]", true), moduleParams.HeContributionToSpecialHead, 0f, 1f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_SpecialFactor_Tip", "When a HE warhead is behind a special head (shaped charge, or squash head) 80% of it's explosive power is funneled into that head. You can reduce that amount here.", true), 200f));
			}
			else if (part.Type == ShellModuleType.PropellantCasing)
			{
				GUISliders.DecimalPlaces = 2;
				moduleParams.PropellantAmount = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_PropellantAmount", "Propellant amount [-]", true), moduleParams.PropellantAmount, 0.01f, 1f, NoLimitMode.Normal, new ToolTip(AdvAmmoCustomisationGui._locFile.Get("Slider_PropellantAmount_Tip", "Reduce the amount of propellant to slow the shell down and reduce its length.", true), 200f));
			}
			// One tooltip text serves both the shaped head and the secondary shaped charge
			// sliders.
			string text = AdvAmmoCustomisationGui._locFile.Get("PenFactor_Desc", "Change the balance between volume of copper (fragment count) and penetration depth. Setting this high allows huge penetration distances (which can damage or even destroy particular blocks) but low yields of spalling. Setting it low means lower depths of penetration but higher spalling exit. A practical example would be setting it low to achieve 100% emission of a  great deal of spalling after 1meter of armour vs. setting it high to achieve a 100% emission of a small amount of spalling after 4meters of metal armour.", true);
			if (part.Type == ShellModuleType.ShapedHead)
			{
				GUISliders.DecimalPlaces = 1;
				moduleParams.ShapedChargePenetrationCoefficient = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_PenFactor", "Penetration Factor [-]", true), moduleParams.ShapedChargePenetrationCoefficient, 0.5f, 1f, NoLimitMode.Normal, new ToolTip(text, 200f));
			}
			else if (part.Type == ShellModuleType.ShapedChargeSecondary)
			{
				GUISliders.DecimalPlaces = 1;
				moduleParams.ShapedChargePenetrationCoefficient = GUISliders.DisplaySlider(0, AdvAmmoCustomisationGui._locFile.Get("Slider_SecPenFactor", "Penetration Factor [-]", true), moduleParams.ShapedChargePenetrationCoefficient, 0.5f, 1f, NoLimitMode.Normal, new ToolTip(text, 200f));
			}
			GUILayout.EndArea();

			// Only the copy's P1 and P2 are written back into the stub's current values, which
			// stores whatever the sliders changed.
			paramStub.P1.Us = moduleParams.P1;
			paramStub.P2.Us = moduleParams.P2;
		}
	}
}
