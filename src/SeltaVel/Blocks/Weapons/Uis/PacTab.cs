/*
 * Builds a console tab for one particle cannon. The tab has a particle-type drop-down, sliders for
 * charge time, focus and overclocking, a statistics table and a per-arm breakdown table. Build
 * appends every header and segment at the end, so the order of its calls and of AddStatTable and
 * AddArmsTable sets the layout from top to bottom. Each value cell is a SubjectiveDisplay whose
 * text comes from a lambda over the focused cannon rather than a fixed string. Which rows and
 * columns exist is decided once, at build time, from IsMelee and from whether the horizontal and
 * vertical values match.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using Ftd;

namespace SeltaVel.Blocks.Weapons.Uis
{
	/// <summary>
	/// Screen tab bound to a single ParticleCannon, reached through the inherited _focus field;
	/// every display and slider below reads or writes that instance.
	/// </summary>
	public class PacTab : SuperScreen<ParticleCannon>
	{
		/// <summary>
		/// The particle-type menu is created once here and kept in _ddmParticleType, so each Build
		/// call reuses the same menu object.
		/// </summary>
		public PacTab(ConsoleWindow window, ParticleCannon focus) : base(window, focus)
		{
			this._ddmParticleType = CommonDropDownMenus.ParticleTypes();
		}

		/// <summary>
		/// Tab title and tooltip come from the localisation file, with the English strings as
		/// fallbacks; the third Content argument is passed as a literal.
		/// </summary>
		public override Content Name
		{
			get
			{
				return new Content(PacTab._locFile.Get("Tab_ParticleCannon", "Particle Cannon", true), new ToolTip(PacTab._locFile.Get("Tab_ParticleCannon_Tip", "Particle cannon specifics are here", true), 200f), "pac");
			}
		}

		/// <summary>
		/// Lays out the whole tab: damage-type section, slider table, then statistics and arms
		/// tables, in that order.
		/// </summary>
		public override void Build()
		{
			base.CreateHeader(PacTab._locFile.Get("Header_ParticleCannonDamageType", "Damage type", true), new ToolTip(PacTab._locFile.Get("Header_ParticleCannonDamageType_Tip", "Choose what type of particles your cannon will fire", true), 200f), InsertPosition.AtEnd);
			ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.AtEnd);
			// The first lambda marks the entry equal to the cannon's current ParticleType as
			// selected; the second writes the chosen type straight into ParticleData.
			screenSegmentStandard.AddInterpretter<DropDown<ParticleCannon, ParticleType>>(new DropDown<ParticleCannon, ParticleType>(this._focus, this._ddmParticleType, (ParticleCannon I, ParticleType b) => I.ParticleData.ParticleType.Us == b, delegate(ParticleCannon I, ParticleType b)
			{
				I.ParticleData.ParticleType.Us = b;
			}));
			base.CreateHeader(PacTab._locFile.Get("Header_CustomiseParticleCannon", "Damage and accuracy settings", true), new ToolTip(PacTab._locFile.Get("Header_CustomiseParticleCannon_Tip", "Use the four sliders below to customise how the particle cannon works.", true), 200f), InsertPosition.AtEnd);
			// One column, with three slider rows for a ranged cannon (charge time, focus,
			// overclocking) or one row for melee, where only overclocking is offered.
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(1, this._focus.IsMelee ? 1 : 3);
			screenSegmentTable.SqueezeTable = false;
			if (!this._focus.IsMelee)
			{
				// Charge time is clamped between MinReloadTime and MaxReloadTime and is stored in
				// ReloadTime.
				screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<ParticleCannon>>(SubjectiveFloatClampedWithBar<ParticleCannon>.Quick(this._focus, ParticleCannonConstants.MinReloadTime, ParticleCannonConstants.MaxReloadTime, 0.1f, M.m<ParticleCannon>((ParticleCannon I) => I.ReloadTime), PacTab._locFile.Get("Bar_ChargeTimeSeconds", "Charge time {0} seconds", true), delegate(ParticleCannon I, float f)
				{
					I.ReloadTime = f;
					// UpdateDamage runs after every slider change so that damage values derived
					// from the charge time follow the new setting.
					I.UpdateDamage();
				}, new ToolTip(PacTab._locFile.Get("Bar_ChargeTimeSeconds_Tip", "Determines firing speed and energy used/shot. Higher charge times are also slightly more efficient, getting extra damage/energy.", true), 200f)));
				// Focus is only adjustable on ranged cannons; the slider is built from
				// ParticleData using the literal name "Focus".
				screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<ParticleCannonData>(this._focus.ParticleData, (ParticleCannonData I) => "Focus", null));
			}
			// Overclocking is shown for both melee and ranged cannons.
			screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBar<Var<float>>>(Quick.Slider<ParticleCannonData>(this._focus.ParticleData, (ParticleCannonData I) => "OverClocking", null));
			this.AddStatTable();
			this.AddArmsTable();
		}

		/// <summary>
		/// Adds the statistics header and a four-column table with one row per statistic, each row
		/// laid out by AddDataRow.
		/// </summary>
		protected void AddStatTable()
		{
			base.CreateHeader(PacTab._locFile.Get("Header_Statistics", "Statistics", true), new ToolTip(PacTab._locFile.Get("Header_Statistics_Tip", "Statistics are below this point", true), 200f), InsertPosition.AtEnd);
			// Row count for the table segment; melee keeps 4, while ranged starts from 7 and grows
			// with each split pair, e.g. unequal focus with equal fields of fire gives 7 + 0 + 2 =
			// 9.
			int squares = 4;
			// Both comparisons are exact float equality, made once here, and decide whether one
			// combined row or separate horizontal and vertical rows are built.
			bool equalFieldsOfFire = this._focus.HorizontalFieldOfFire == this._focus.VerticalFieldOfFire;
			bool equalFocus = this._focus.HorizontalFocusFactor == this._focus.VerticalFocusFactor;
			if (!this._focus.IsMelee)
			{
				squares = 7 + (equalFieldsOfFire ? 0 : 1) + (equalFocus ? 0 : 2);
			}
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(4, squares);
			screenSegmentTable.SqueezeTable = true;
			// The cannon's damage-per-energy is multiplied by the Impact type's constant, so the
			// figure is always expressed as impact damage whatever type is selected.
			SubjectiveDisplay<ParticleCannon> damagePerEnergyDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R2(I.DamagePerEnergy() * ParticleCannonConstants.GetDamagePerEnergy(ParticleType.Impact)))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_DamagePerEnergy_Tip", "Impact damage/energy used, averaged across all arms", true), 200f)));
			SubjectiveDisplay<ParticleCannon> energyPerSecondDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R1(I.GetPowerUsed()))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_EnergyPerSecond_Tip", "Sustained energy use/second", true), 200f)));
			// The first three rows (firepower, energy per second, damage per energy) are shared by
			// melee and ranged cannons; the rows added after depend on IsMelee.
			SubjectiveDisplay<ParticleCannon> firepowerDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R2(I.GetFirePower()))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_Firepower_Tip", "Firepower of the particle cannon", true), 200f)));
			this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_Firepower", "Firepower", true), firepowerDisplay);
			this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_EnergyPerSecond", "Energy/sec", true), energyPerSecondDisplay);
			this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_DamagePerEnergy", "Impact damage/energy", true), damagePerEnergyDisplay);
			if (this._focus.IsMelee)
			{
				// The cast gives access to BeamLength, which the melee-only rows below read.
				ParticleCannonMeleeLens meleeLens = this._focus as ParticleCannonMeleeLens;
				SubjectiveDisplay<ParticleCannonMeleeLens> beamLengthDisplay = new SubjectiveDisplay<ParticleCannonMeleeLens>(meleeLens, M.m<ParticleCannonMeleeLens>((ParticleCannonMeleeLens I) => PacTab._locFile.Format("Display_BeamLengthMetres", "<<{0}m>>", new object[]
				{
					Rounding.R0(I.BeamLength)
				})), M.m<ParticleCannonMeleeLens>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_Melee_Length", "Length of the melee beam", true), 200f)));
				// The multiplier comes from MeleeBeamLengthDamageFactor applied to the beam
				// length, shown with an x prefix, e.g. a factor of 0.75 renders as x0.75.
				SubjectiveDisplay<ParticleCannonMeleeLens> beamLengthFactorDisplay = new SubjectiveDisplay<ParticleCannonMeleeLens>(meleeLens, M.m<ParticleCannonMeleeLens>((ParticleCannonMeleeLens I) => string.Format("<<x{0}>>", Rounding.R2(ParticleCannonConstants.MeleeBeamLengthDamageFactor(I.BeamLength)))), M.m<ParticleCannonMeleeLens>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_BeamLengthDamageFactor_Tip", "Damage of the melee beam is reduced to this value, based on its length", true), 200f)));
				this.AddDataRow<ParticleCannonMeleeLens>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_BeamLength", "Beam length", true), beamLengthDisplay);
				this.AddDataRow<ParticleCannonMeleeLens>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_BeamLengthDamageFactor", "Beam length damage multiplier", true), beamLengthFactorDisplay);
			}
			else
			{
				// Total damage over all arms is scaled by the Impact constant, as in the
				// damage-per-energy row, so this is the impact-type figure.
				SubjectiveDisplay<ParticleCannon> damagePerShotDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R0(I.TotalDamagePerShot(true) * ParticleCannonConstants.GetDamagePerEnergy(ParticleType.Impact)))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_DamagePerShot_Tip", "Sum of the damage done by all arms, if the cannon uses the impact type", true), 200f)));
				SubjectiveDisplay<ParticleCannon> energyPerShotDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R0(I.TotalEnergyPerShot()))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_EnergyPerShot_Tip", "Sum of the energy used by all arms", true), 200f)));
				this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_DamagePerShot", "Impact damage/shot", true), damagePerShotDisplay);
				this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_EnergyPerShot", "Total energy/shot", true), energyPerShotDisplay);
				if (!equalFocus)
				{
					// Each axis shows the base focus from ParticleData times that axis's focus
					// factor; these rows appear only when the two factors differ.
					SubjectiveDisplay<ParticleCannon> horizontalFocusDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R1(I.ParticleData.Focus.Us * I.HorizontalFocusFactor))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_HorizontalFocus_Tip", "How coherent the beams are. Higher value means lower average side deviation", true), 200f)));
					SubjectiveDisplay<ParticleCannon> verticalFocusDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R1(I.ParticleData.Focus.Us * I.VerticalFocusFactor))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_VerticalFocus_Tip", "How coherent the beams are. Higher value means lower average up/down deviation", true), 200f)));
					this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_HorizontalFocus", "Horizontal focus", true), horizontalFocusDisplay);
					this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_VerticalFocus", "Vertical focus", true), verticalFocusDisplay);
				}
				if (!equalFieldsOfFire)
				{
					SubjectiveDisplay<ParticleCannon> horizontalFieldOfFireDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}°>>", Rounding.R1(I.HorizontalFieldOfFire))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_HorizontalFieldOfFire_Tip", "The maximum possible angle the cannon can fire at, horizontally measured from straight forward", true), 200f)));
					SubjectiveDisplay<ParticleCannon> verticalFieldOfFireDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}°>>", Rounding.R1(I.VerticalFieldOfFire))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_VerticalFieldOfFire_Tip", "The maximum possible angle the cannon can fire at, vertically measured from straight forward", true), 200f)));
					this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_HorizontalFieldOfFire", "Horizontal FoF", true), horizontalFieldOfFireDisplay);
					this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_VerticalFieldOfFire", "Vertical FoF", true), verticalFieldOfFireDisplay);
					// Returning here keeps the combined field-of-fire row below from also being
					// added when the split rows were used.
					return;
				}
				// Reached only when both fields of fire were equal at build time, so the vertical
				// value stands for both.
				SubjectiveDisplay<ParticleCannon> fieldOfFireDisplay = new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}°>>", Rounding.R1(I.VerticalFieldOfFire))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_FieldOfFire_Tip", "The maximum possible angle the cannon can fire at, measured from straight forward", true), 200f)));
				this.AddDataRow<ParticleCannon>(screenSegmentTable, PacTab._locFile.Get("Tab_Statistics_FieldOfFire", "Field of fire", true), fieldOfFireDisplay);
			}
		}

		/// <summary>
		/// Fills one four-cell row: blank, label, value, blank. This matches the four columns of
		/// the statistics table and keeps the label and value in the middle.
		/// </summary>
		protected void AddDataRow<T>(ScreenSegmentTable table, string text, SubjectiveDisplay<T> subject)
		{
			table.AddInterpretter<Empty>(new Empty());
			table.AddInterpretter<StringDisplay>(StringDisplay.Quick(text));
			table.AddInterpretter<SubjectiveDisplay<T>>(subject);
			table.AddInterpretter<Empty>(new Empty());
		}

		/// <summary>
		/// Adds a header row of column titles, then one row per valid pipe arm, each labelled and
		/// filled by AddArmTableRow.
		/// </summary>
		protected void AddArmsTable()
		{
			base.CreateHeader(PacTab._locFile.Get("Header_Arms", "Pipe arms", true), new ToolTip(PacTab._locFile.Get("Header_Arms_Tip", "Breakdown of the individual pipe arms", true), 200f), InsertPosition.AtEnd);
			// Columns are the arm label, length, damage, energy and type, plus the range-falloff
			// column for ranged cannons: 5 for melee, 6 otherwise.
			int squares = 5 + (this._focus.IsMelee ? 0 : 1);
			// Rows are one header row plus one per arm slot in Arms.
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(squares, 1 + this._focus.Node.Arms.ArmCount);
			screenSegmentTable.SqueezeTable = true;
			// Blank top-left cell, sitting above the column of arm labels.
			screenSegmentTable.AddInterpretter<Empty>(new Empty());
			screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(PacTab._locFile.Get("Header_Arms_ArmLength", "Length", true))).WrapText = new bool?(false);
			screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(PacTab._locFile.Get("Header_Arms_DamagePerShot", "Damage/shot", true))).WrapText = new bool?(false);
			screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(PacTab._locFile.Get("Header_Arms_EnergyPerShot", "Energy/shot", true))).WrapText = new bool?(false);
			screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(PacTab._locFile.Get("Header_Arms_ArmType", "Type", true))).WrapText = new bool?(false);
			if (!this._focus.IsMelee)
			{
				screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(PacTab._locFile.Get("Header_Arms_DamageAtRanges", "Damage at 0.5/1/2/4km", true))).WrapText = new bool?(false);
			}
			// Counts valid arms only, so labels stay consecutive; with slots 0 and 2 valid and
			// slot 1 invalid, the labels are Arm 1 and Arm 2.
			int armLabelNumber = 0;
			for (int i = 0; i < this._focus.Node.Arms.ArmCount; i++)
			{
				if (this._focus.Node.Arms.Arms[i].IsValid)
				{
					armLabelNumber++;
					screenSegmentTable.AddInterpretter<StringDisplay>(StringDisplay.Quick(PacTab._locFile.Format("Display_Arm", "Arm {0}", new object[]
					{
						armLabelNumber
					}))).WrapText = new bool?(false);
					// Passes the slot index i, not the label number, so the row's lambdas read the
					// matching entry in Arms.
					this.AddArmTableRow(screenSegmentTable, i);
				}
			}
		}

		/// <summary>
		/// Each lambda captures armNumber and indexes Arms with it whenever the display text is
		/// produced; the cells must be added in the same order as the header titles.
		/// </summary>
		protected void AddArmTableRow(ScreenSegmentTable table, int armNumber)
		{
			table.AddInterpretter<SubjectiveDisplay<ParticleCannon>>(new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => PacTab._locFile.Format("Display_ArmNumberMetres", "<<{0}m>>", new object[]
			{
				Rounding.R0((float)I.Node.Arms.Arms[armNumber].Length)
			})), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_ArmLength_Tip", "Arm length", true), 200f)))).WrapText = new bool?(false);
			// When ShotsPerArm is not 1, a count prefix is added, e.g. 3 shots of 120 damage
			// render as <<3>> x <<120>>. The damage is computed from this arm's own energy use
			// and, unlike the statistics table, is not scaled by the Impact constant.
			table.AddInterpretter<SubjectiveDisplay<ParticleCannon>>(new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("{0}<<{1}>>", (I.ShotsPerArm == 1) ? "" : string.Format("<<{0}>> x ", I.ShotsPerArm), Rounding.R0(I.GetDamage(I.GetEnergyUsed(armNumber, false), armNumber, false)))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_ArmDamagePerShot_Tip", "Damage done per shot", true), 200f))));
			table.AddInterpretter<SubjectiveDisplay<ParticleCannon>>(new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => string.Format("<<{0}>>", Rounding.R0(I.GetEnergyUsed(armNumber, false)))), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_ArmEnergyPerShot_Tip", "Energy used per shot", true), 200f)))).WrapText = new bool?(false);
			// A null arm-type text falls back to an empty cell instead of being passed on as null.
			table.AddInterpretter<SubjectiveDisplay<ParticleCannon>>(new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>((ParticleCannon I) => I.GetArmTypeText(I.Node.Arms.Arms[armNumber]) ?? ""), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_ArmType_Tip", "Arm type", true), 200f)))).WrapText = new bool?(false);
			if (!this._focus.IsMelee)
			{
				table.AddInterpretter<SubjectiveDisplay<ParticleCannon>>(new SubjectiveDisplay<ParticleCannon>(this._focus, M.m<ParticleCannon>(delegate(ParticleCannon I)
				{
					// Effective attenuation is the cannon's base attenuation times this arm's
					// factor, so arms differ in falloff.
					float attenuation = I.Attenuation * I.Node.Arms.Arms[armNumber].AttenuationFactor;
					// DamageAtRange yields a fraction at the given distance in metres; multiplying
					// by 100 and rounding turns it into a whole percentage.
					float percentAt500 = Rounding.R0(100f * ParticleCannonConstants.DamageAtRange(attenuation, 500f));
					float percentAt1000 = Rounding.R0(100f * ParticleCannonConstants.DamageAtRange(attenuation, 1000f));
					float percentAt2000 = Rounding.R0(100f * ParticleCannonConstants.DamageAtRange(attenuation, 2000f));
					float percentAt4000 = Rounding.R0(100f * ParticleCannonConstants.DamageAtRange(attenuation, 4000f));
					// Only the last value carries the % sign, giving text such as <<95>> / <<90>>
					// / <<81>> / <<66%>> for 500, 1000, 2000 and 4000 metres.
					return string.Format("<<{0}>>", percentAt500) + string.Format(" / <<{0}>>", percentAt1000) + string.Format(" / <<{0}>>", percentAt2000) + string.Format(" / <<{0}%>>", percentAt4000);
				}), M.m<ParticleCannon>(new ToolTip(PacTab._locFile.Get("Tab_Statistics_DamageAtRanges_Tip", "Damage reduced to this value at the given distances", true), 200f)))).WrapText = new bool?(false);
			}
		}

		/// <summary>
		/// One static localisation file shared by every tab instance; each Get passes a key plus
		/// the English fallback text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Weapons_PacTab");

		/// <summary>
		/// The particle-type menu built in the constructor and handed to the drop-down in Build.
		/// </summary>
		private readonly DropDownMenuAlt<ParticleType> _ddmParticleType;
	}
}
