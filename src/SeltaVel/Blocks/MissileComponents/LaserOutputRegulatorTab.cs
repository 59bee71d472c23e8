/*
 * Adds the output-regulator settings for a multipurpose laser as a console screen. Build only
 * forwards to AddRegulatorSection, which takes the target window as a parameter. That lets another
 * window host the same header and three sliders, as LaserSystemUi does. Each slider takes its
 * range and current value from a parameter in the regulator's Data. It writes changes back through
 * the regulator's Update methods rather than by setting the value directly.
 */
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Blocks.MissileComponents
{
	public class LaserOutputRegulatorTab : SuperScreen<LaserOutputRegulator>
	{
		/// <summary>
		/// Loaded once per type in the static constructor; LaserSystemUi opens the same file name.
		/// </summary>
		public static ILocFile _locFile;

		static LaserOutputRegulatorTab()
		{
			_locFile = Loc.GetFile("Laser_OutputRegulatorUI");
		}

		/// <summary>
		/// A new Content is made on every read, with the tab title, tooltip and the "regulator"
		/// identifier.
		/// </summary>
		public override Content Name => new Content(_locFile.Get("Tab_LaserOutputRegulator", "Output regulator configuration"), new ToolTip(_locFile.Get("Tab_LaserOutputRegulator_Tip", "Set up the output regulator block attached to this multipurpose laser"), 200f), "regulator");

		public LaserOutputRegulatorTab(ConsoleWindow window, LaserOutputRegulator focus)
			: base(window, focus)
		{
		}

		public override void Build()
		{
			AddRegulatorSection(base.Window);
		}

		/// <summary>
		/// Works on whatever window is passed in, not only base.Window, so it can act as a callback
		/// for another screen; it always adds to that window's current Screen.
		/// </summary>
		public void AddRegulatorSection(ConsoleWindow window)
		{
			window.Screen.CreateHeader(_locFile.Get("Header_OutputRegulatorConfig", "Output regulator config"), new ToolTip(_locFile.Get("Tab_LaserOutputRegulator_Tip", "Set up the output regulator block attached to this multipurpose laser"), 200f));
			// All three sliders share one segment, so they stack under the header with a small
			// 5-unit gap above the group.
			ScreenSegmentStandard segment = window.Screen.CreateStandardSegment();
			segment.SpaceAbove = 5f;
			// Discharge rate bar: its bounds and value come from Data.DischargeRate, and an edit
			// goes through UpdateDischargeRate, so any side effects there also run.
			segment.AddInterpretter(new SubjectiveFloatClampedWithBar<LaserOutputRegulator>(M.m((LaserOutputRegulator I) => I.Data.DischargeRate.Min), M.m((LaserOutputRegulator I) => I.Data.DischargeRate.Max), M.m((LaserOutputRegulator I) => I.Data.DischargeRate.Us), M.m<LaserOutputRegulator>(0.1f), _focus, M.m((LaserOutputRegulator I) => _locFile.Format("Option_EnergyDischargeRate", "Energy discharge rate: {0}%/sec", I.Data.DischargeRate)), delegate (LaserOutputRegulator I, float f)
				{
					I.UpdateDischargeRate(f);
				}, (LaserOutputRegulator I, float f) => _locFile.Format("Option_EnergyDischargeRate_Change", "Change discharge rate from {0}% to {1}%", I.Data.DischargeRate, f), M.m<LaserOutputRegulator>(new ToolTip(_locFile.Get("Option_EnergyDischargeRate_Tip", "Percentage of total cavity energy used each second by a single combiner or LAMS node. Modified by destabilizers on the cavity lines they are placed on."), 200f)), "energydischarge"));
			// Burst size bar, bounded by Data.BurstSize Min and Max; edits go through
			// UpdateBurstSize.
			segment.AddInterpretter(new SubjectiveFloatClampedWithBar<LaserOutputRegulator>(M.m((LaserOutputRegulator I) => I.Data.BurstSize.Min), M.m((LaserOutputRegulator I) => I.Data.BurstSize.Max), M.m((LaserOutputRegulator I) => I.Data.BurstSize.Us), M.m<LaserOutputRegulator>(0.1f), _focus, M.m((LaserOutputRegulator I) => _locFile.Format("Option_ChargeBeforeFiring", "Minimum charge % before firing burst: {0}%", I.Data.BurstSize)), delegate (LaserOutputRegulator I, float f)
				{
					I.UpdateBurstSize(f);
				}, (LaserOutputRegulator I, float f) => _locFile.Format("Option_ChargeBeforeFiring_Change", "Change burst size from {0}% to {1}%", I.Data.BurstSize, f), M.m<LaserOutputRegulator>(new ToolTip(_locFile.Get("Option_ChargeBeforeFiring_Tip", "Once the laser drops below the energy that a single shot takes it won't fire again until total cavity energy gets above this percentage. Tracked separately for pulsed and continuous couplers on the same system."), 200f)), "burstsize"));
			// Minimum shot energy bar: it reads Data.MinimumShotEnergy, but writes through
			// UpdateMinimumDamage.
			segment.AddInterpretter(new SubjectiveFloatClampedWithBar<LaserOutputRegulator>(M.m((LaserOutputRegulator I) => I.Data.MinimumShotEnergy.Min), M.m((LaserOutputRegulator I) => I.Data.MinimumShotEnergy.Max), M.m((LaserOutputRegulator I) => I.Data.MinimumShotEnergy.Us), M.m<LaserOutputRegulator>(1f), _focus, M.m((LaserOutputRegulator I) => _locFile.Format("Option_MinShotEnergy", "Minimum shot energy: {0}", I.Data.MinimumShotEnergy)), delegate (LaserOutputRegulator I, float f)
				{
					I.UpdateMinimumDamage(f);
				}, (LaserOutputRegulator I, float f) => _locFile.Format("Option_MinShotEnergy_Change", "Change minimum shot energy from {0} to {1}", I.Data.MinimumShotEnergy, f), M.m<LaserOutputRegulator>(new ToolTip(_locFile.Get("Option_MinShotEnergy_Tip", "Stop firing to charge if a shot would have less than this amount of energy. In mixed Q switch systems only the weakest shot counts."), 200f)), "minshotenergy"));
		}
	}
}
