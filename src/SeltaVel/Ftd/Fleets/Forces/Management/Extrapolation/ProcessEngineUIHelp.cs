/*
 * Builds the UI pieces and status text for out-of-play process settings. These are drop-down menus
 * for the speed setting and for each pipeline's priority, percentage bars for battery-charge
 * factors, and localised descriptions of what each power, energy, harvesting, movement and
 * refinery pipeline produces or costs. Most controls come in two overloads: one bound to a Force,
 * which reads through its ZENLELIX member and writes through FleetForceChangeSync.Instance, and
 * one bound to a ConstructableSpecialInfo, which reads and assigns its properties directly.
 * Descriptions read capacities from a ConstructableSpecialInfo and append live percentages from a
 * ProcessEngine only when one is given and its LastUsed.Since is below 1. All text comes from the
 * single _locFile loaded by the static constructor.
 */
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ResourceGatherer;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
/// <summary>
/// Holds no state apart from _locFile; every method builds a new widget or string on each call, so
/// nothing returned is shared between callers.
/// </summary>
public static class ProcessEngineUiHelp 
{
	/// <summary>
	/// Every label, tooltip and description here reads this field, and it is public and assignable,
	/// so replacing it changes all text produced afterwards.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// Runs once before the class is first used, so _locFile is set before any method or label
	/// lambda reads it.
	/// </summary>
	static ProcessEngineUiHelp ()
	{
		_locFile = Loc.GetFile ("Fleets_Forces_Management_ProcessEngineUIHelp");
	}

	/// <summary>
	/// Creates a new two-row menu on each call, one row each for SpeedSetting.TopSpeed and
	/// SpeedSetting.CruiseSpeed, so each widget gets its own menu instance.
	/// </summary>
	public static DropDownMenuAlt<SpeedSetting> GetSpeedSettingDropDown ()
	{
		// TextAnchor.MiddleCenter is Unity's centred alignment, used for this menu's text.
		var dropDownMenuAlt = new DropDownMenuAlt<SpeedSetting> (TextAnchor.MiddleCenter);

		dropDownMenuAlt.SetItems (new[]
			{
				new DropDownMenuAltItem<SpeedSetting>
				{
					// ObjectForAction carries the SpeedSetting value that the DropDown lambdas
					// below compare against and assign.
					ObjectForAction = SpeedSetting.TopSpeed,
					Name = _locFile.Get ("DropDown_TopSpeed", "Top speed"),
					ToolTip =
						_locFile.Get ("DropDown_TopSpeed_Tip", "Move out of play at the maximum ever recorded speed")
				},
				new DropDownMenuAltItem<SpeedSetting>
				{
					ObjectForAction = SpeedSetting.CruiseSpeed,
					Name = _locFile.Get ("DropDown_CruiseSpeed", "Cruise speed, if measured"),
					ToolTip =
						_locFile.Get ("DropDown_CruiseSpeed_Tip",
							"Move out of play at the measured cruise speed setting (may result in less resources being burned if you're sensible)")
				}
			}
		);

		return dropDownMenuAlt;
	}

	/// <summary>
	/// The selection test compares against the force's ZENLELIX.SpeedSetting, but a choice is not
	/// written there directly; it goes with the force to
	/// FleetForceChangeSync.Instance.SpeedSetting, as every Force setter in this class does through
	/// that shared instance.
	/// </summary>
	public static DropDown<Force, SpeedSetting> GetSpeedSettingWidget (Force f)
	{
		return new DropDown<Force, SpeedSetting> (f, GetSpeedSettingDropDown (), (t, i) => t.ZENLELIX.SpeedSetting == i, (t, i) => FleetForceChangeSync.Instance.SpeedSetting(t, i));
	}

	/// <summary>
	/// Variant for a ConstructableSpecialInfo: same menu, but the chosen value is assigned straight
	/// to its SpeedSetting property.
	/// </summary>
	public static DropDown<ConstructableSpecialInfo, SpeedSetting> GetSpeedSettingWidget (ConstructableSpecialInfo zenlelix)
	{
		return new DropDown<ConstructableSpecialInfo, SpeedSetting> (zenlelix, GetSpeedSettingDropDown (), (t, i) => t.SpeedSetting == i, (t, i) => t.SpeedSetting = i);
	}

	/// <summary>
	/// Builds a priority menu for one pipeline, substituting pipelineName into every label and
	/// tooltip. The four values are -1 for disabled and 0, 1, 2 for lowest, middle and high; these
	/// are the same codes PriorityString turns back into words, so the two must change together.
	/// </summary>
	public static DropDownMenuAlt<int> GetPriorityDropDown (string pipelineName)
	{
		var dropDownMenuAlt = new DropDownMenuAlt<int> (TextAnchor.MiddleCenter);

		dropDownMenuAlt.SetItems (new[]
			{
				new DropDownMenuAltItem<int>
				{
					// -1 is the disable code; PriorityString renders it as deactivated.
					ObjectForAction = -1,
					Name = _locFile.Format ("DropDown_Disable", "Disable {0}", pipelineName),
					ToolTip =
						_locFile.Format ("DropDown_Disable_Tip", "Disable the use of the {0} pipeline out of play",
							pipelineName)
				},
				new DropDownMenuAltItem<int>
				{
					ObjectForAction = 0,
					Name = _locFile.Format ("DropDown_PriorityLowest", "{0} priority = lowest", pipelineName),
					ToolTip = _locFile.Format ("DropDown_PriorityLowest_Tip",
						"Run the {0} last (only when needed) when out of play", pipelineName)
				},
				new DropDownMenuAltItem<int>
				{
					ObjectForAction = 1,
					Name = _locFile.Format ("DropDown_PriorityMiddle", "{0} priority = middle", pipelineName),
					ToolTip =
						_locFile.Format ("DropDown_PriorityMiddle_Tip", "Run the {0} in the second phase when out of play",
							pipelineName)
				},
				new DropDownMenuAltItem<int>
				{
					ObjectForAction = 2,
					Name = _locFile.Format ("DropDown_PriorityHigh", "{0} priority = high", pipelineName),
					ToolTip = _locFile.Format ("DropDown_PriorityHigh_Tip", "Run the {0} first when out of play", pipelineName)
				}
			}
		);

		return dropDownMenuAlt;
	}

	/// <summary>
	/// Each Force priority widget pairs this menu with a read of the matching ZENLELIX priority and
	/// a write through the matching FleetForceChangeSync method; choosing middle here calls
	/// FuelEnginePriority(force, 1).
	/// </summary>
	public static DropDown<Force, int> GetDropDownFuelEnginePriorityWidget (Force f)
	{
		return new DropDown<Force, int> (f,
			GetPriorityDropDown ("fuel engine"),
			(t, i) => t.ZENLELIX.FuelEnginePriority == i,
			(t, i) => FleetForceChangeSync.Instance.FuelEnginePriority(t, i)
			);
	}

	/// <summary>
	/// Same pattern for steam engine priority, read from ZENLELIX.SteamEnginePriority.
	/// </summary>
	public static DropDown<Force, int> GetDropDownSteamEnginePriorityWidget (Force f)
	{
		return new DropDown<Force, int> (f,
			GetPriorityDropDown ("steam engine"),
			(t, i) => t.ZENLELIX.SteamEnginePriority == i,
			(t, i) => FleetForceChangeSync.Instance.SteamEnginePriority(t, i)
			);
	}

	public static DropDown<Force, int> GetDropDownElectricEnginePriorityWidget (Force f)
	{
		return new DropDown<Force, int> (f,
			GetPriorityDropDown ("electric engine"),
			(t, i) => t.ZENLELIX.ElectricEnginePriority == i,
			(t, i) => FleetForceChangeSync.Instance.ElectricEnginePriority(t, i)
			);
	}

	/// <summary>
	/// Reads ZENLELIX.CjeGeneratorPriority but writes through CjeGeneratorEnginePriority; the names
	/// differ, so search for both when changing this setting.
	/// </summary>
	public static DropDown<Force, int> GetDropDownCjeGeneratorWidget (Force f)
	{
		return new DropDown<Force, int> (f,
			GetPriorityDropDown ("CJE generator engine"),
			(t, i) => t.ZENLELIX.CjeGeneratorPriority == i,
			(t, i) => FleetForceChangeSync.Instance.CjeGeneratorEnginePriority(t, i)
			);
	}

	/// <summary>
	/// ConstructableSpecialInfo priority widgets assign the property on the object itself instead
	/// of going through the sync instance; the menu codes are the same -1 to 2.
	/// </summary>
	public static DropDown<ConstructableSpecialInfo, int> GetDropDownFuelEnginePriorityWidget (ConstructableSpecialInfo zenlelix)
	{
		return new DropDown<ConstructableSpecialInfo, int> (zenlelix,
			GetPriorityDropDown ("fuel engine"),
			(t, i) => t.FuelEnginePriority == i,
			(t, i) => t.FuelEnginePriority = i
			);
	}

	public static DropDown<ConstructableSpecialInfo, int> GetDropDownSteamEnginePriorityWidget (ConstructableSpecialInfo zenlelix)
	{
		return new DropDown<ConstructableSpecialInfo, int> (zenlelix,
			GetPriorityDropDown ("steam engine"),
			(t, i) => t.SteamEnginePriority == i,
			(t, i) => t.SteamEnginePriority = i
			);
	}

	public static DropDown<ConstructableSpecialInfo, int> GetDropDownElectricEnginePriorityWidget (ConstructableSpecialInfo zenlelix)
	{
		return new DropDown<ConstructableSpecialInfo, int> (zenlelix,
			GetPriorityDropDown ("electric engine"),
			(t, i) => t.ElectricEnginePriority == i,

			(t, i) => t.ElectricEnginePriority = i
			);
	}

	#region Power Divider

	/// <summary>
	/// Bar for the share of fuel engine output spent charging batteries. The first two values, 0
	/// and 1, match a fraction, and the label multiplies by 100 before Rounding.R0, so a factor of
	/// 0.35 reads as 35%. The label lambda reads the force's ZENLELIX each time it is evaluated,
	/// and edits go to FleetForceChangeSync.Instance.FuelEngineChargeFactor with the force f
	/// captured when this bar was built.
	/// </summary>
	public static SubjectiveFloatClampedWithNub<Force> GetBarForFuelEngineBatteryCharge (Force f)
	{
		return new SubjectiveFloatClampedWithNub<Force> (
			M.m<Force> (0.0f),
			M.m<Force> (1f),
			M.m<Force> (I => I.ZENLELIX.FuelEngineBatteryChargeFactor),
			M.m<Force> (0.01f),
			f,
			M.m<Force> (I => _locFile.Format ("Bar_FuelEngineBatteryCharge%", "Fuel engine battery charge {0}%",
				Rounding.R0 (I.ZENLELIX.FuelEngineBatteryChargeFactor * 100f))),
			(I, t) => FleetForceChangeSync.Instance.FuelEngineChargeFactor(f, t),
			null,
			M.m<Force> (new ToolTip (
				_locFile.Get ("Bar_FuelEngineBatteryCharge%_Tip",
					"Change the fraction of the fuel engine that is used for charging batteries."), 200f))
			);
	}

	/// <summary>
	/// Same shape as the fuel engine bar, bound to ZENLELIX.SteamEngineBatteryChargeFactor and
	/// written through SteamEngineChargeFactor.
	/// </summary>
	public static SubjectiveFloatClampedWithNub<Force> GetBarForSteamEngineBatteryCharge (Force f)
	{
		return new SubjectiveFloatClampedWithNub<Force> (
			M.m<Force> (0.0f),
			M.m<Force> (1f),
			M.m<Force> (I => I.ZENLELIX.SteamEngineBatteryChargeFactor),
			M.m<Force> (0.01f),
			f,
			M.m<Force> (I => _locFile.Format ("Bar_SteamEngineBatteryCharge%", "Steam engine battery charge {0}%",
				Rounding.R0 (I.ZENLELIX.SteamEngineBatteryChargeFactor * 100f))),
			(I, t) => FleetForceChangeSync.Instance.SteamEngineChargeFactor(f, t),
			null,
			M.m<Force> (new ToolTip (
				_locFile.Get ("Bar_SteamEngineBatteryCharge%_Tip",
					"Change the fraction of the steam engine that is used for charging batteries."), 200f))
			);
	}

	/// <summary>
	/// Same shape, bound to ZENLELIX.CjeGeneratorBatteryChargeFactor and written through
	/// CjeGeneratorChargeFactor.
	/// </summary>
	public static SubjectiveFloatClampedWithNub<Force> GetBarForCjeGeneratorBatteryCharge (Force f)
	{
		return new SubjectiveFloatClampedWithNub<Force> (
			M.m<Force> (0.0f),
			M.m<Force> (1f),
			M.m<Force> (I => I.ZENLELIX.CjeGeneratorBatteryChargeFactor),
			M.m<Force> (0.01f),
			f,
			M.m<Force> (I => _locFile.Format ("Bar_CjeGeneratorBatteryCharge%", "CJE generator battery charge {0}%",
				Rounding.R0 (I.ZENLELIX.CjeGeneratorBatteryChargeFactor * 100f))),
			(I, t) => FleetForceChangeSync.Instance.CjeGeneratorChargeFactor(f, t),
			null,
			M.m<Force> (new ToolTip (
				_locFile.Get ("Bar_CjeGeneratorBatteryCharge%_Tip",
					"Change the fraction of the CJE generators (in energy mode) that are used"), 200f))
		);
	}

	/// <summary>
	/// The values behind this bar are ZENLELIX.SteamTurbineBatteryChargeFactor, written through
	/// TurbineChargeFactor on the sync instance.
	/// </summary>
	public static SubjectiveFloatClampedWithNub<Force> GetBarForTurbineBatteryCharge (Force f)
	{
		return new SubjectiveFloatClampedWithNub<Force> (
			M.m<Force> (0.0f),
			M.m<Force> (1f),
			M.m<Force> (I => I.ZENLELIX.SteamTurbineBatteryChargeFactor),
			M.m<Force> (0.01f),
			f,
			M.m<Force> (I => _locFile.Format ("Bar_SteamTurbineBatteryCharge%", "Steam turbine battery charge {0}%",
				Rounding.R0 (I.ZENLELIX.SteamTurbineBatteryChargeFactor * 100f))),
			(I, t) => FleetForceChangeSync.Instance.TurbineChargeFactor(f, t),
			null,
			M.m<Force> (new ToolTip (
				_locFile.Get ("Bar_SteamTurbineBatteryCharge%_Tip",
					"Change the fraction of the steam turbine that is used for charging batteries."), 200f))
			);
	}
	/// <summary>
	/// ConstructableSpecialInfo bars read and assign the factor on the object itself. Their tooltip
	/// keys end in _Tip2, so they can be translated apart from the Force versions even where the
	/// English text matches.
	/// </summary>
	public static SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> GetBarForFuelEngineBatteryCharge (
		ConstructableSpecialInfo zenlelix)
	{
		return new SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> (
			M.m<ConstructableSpecialInfo> (0.0f),
			M.m<ConstructableSpecialInfo> (1f),
			M.m<ConstructableSpecialInfo> (I => I.FuelEngineBatteryChargeFactor),
			M.m<ConstructableSpecialInfo> (0.01f),
			zenlelix,
			M.m<ConstructableSpecialInfo> (I => _locFile.Format ("Bar_FuelEngineBatteryCharge%", "Fuel engine battery charge {0}%",
				Rounding.R0 (I.FuelEngineBatteryChargeFactor * 100f))),
			(I, t) => I.FuelEngineBatteryChargeFactor = t,
			null,
			M.m<ConstructableSpecialInfo> (new ToolTip (
				_locFile.Get ("Bar_FuelEngineBatteryCharge%_Tip2",
					"Change the fraction of the fuel engine that is used for charging batteries."), 200f))
			);
	}

	public static SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> GetBarForSteamEngineBatteryCharge (
		ConstructableSpecialInfo zenlelix)
	{
		return new SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> (
			M.m<ConstructableSpecialInfo> (0.0f),
			M.m<ConstructableSpecialInfo> (1f),
			M.m<ConstructableSpecialInfo> (I => I.SteamEngineBatteryChargeFactor),
			M.m<ConstructableSpecialInfo> (0.01f),
			zenlelix,
			M.m<ConstructableSpecialInfo> (I => _locFile.Format ("Bar_SteamEngineBatteryCharge%", "Steam engine battery charge {0}%",
				Rounding.R0 (I.SteamEngineBatteryChargeFactor * 100f))),
			(I, t) => I.SteamEngineBatteryChargeFactor = t,
			null,
			M.m<ConstructableSpecialInfo> (new ToolTip (
				_locFile.Get ("Bar_SteamEngineBatteryCharge%_Tip2",
					"Change the fraction of the steam engine that is used for charging batteries."), 200f))
			);
	}

	public static SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> GetBarForTurbineBatteryCharge (
		ConstructableSpecialInfo zenlelix)
	{
		return new SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> (
			M.m<ConstructableSpecialInfo> (0.0f),
			M.m<ConstructableSpecialInfo> (1f),
			M.m<ConstructableSpecialInfo> (I => I.SteamTurbineBatteryChargeFactor),
			M.m<ConstructableSpecialInfo> (0.01f),
			zenlelix,
			M.m<ConstructableSpecialInfo> (I => _locFile.Format ("Bar_SteamTurbineBatteryCharge%", "Steam turbine battery charge {0}%",
				Rounding.R0 (I.SteamTurbineBatteryChargeFactor * 100f))),
			(I, t) => I.SteamTurbineBatteryChargeFactor = t,
			null,
			M.m<ConstructableSpecialInfo> (new ToolTip (
				_locFile.Get ("Bar_SteamTurbineBatteryCharge%_Tip2",
					"Change the fraction of the steam turbine that is used for charging batteries."), 200f))
			);
	}


	/// <summary>
	/// The label key here is Bar_CjeGenBatteryCharge%, not the Bar_CjeGeneratorBatteryCharge% used
	/// by the Force overload, so the two carry separate translations.
	/// </summary>
	public static SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> GetBarForCjeGeneratorBatteryCharge (
		ConstructableSpecialInfo zenlelix)
	{
		return new SubjectiveFloatClampedWithNub<ConstructableSpecialInfo> (
			M.m<ConstructableSpecialInfo> (0.0f),
			M.m<ConstructableSpecialInfo> (1f),
			M.m<ConstructableSpecialInfo> (I => I.CjeGeneratorBatteryChargeFactor),
			M.m<ConstructableSpecialInfo> (0.01f),
			zenlelix,
			M.m<ConstructableSpecialInfo> (I => _locFile.Format ("Bar_CjeGenBatteryCharge%", "CJE generator battery charge {0}%",
				Rounding.R0 (I.CjeGeneratorBatteryChargeFactor * 100f))),
			(I, t) => I.CjeGeneratorBatteryChargeFactor = t,
			null,
			M.m<ConstructableSpecialInfo> (new ToolTip (
				_locFile.Get ("Bar_CjeGenBatteryCharge%_Tip2",
					"Change the fraction of the CJE generators (in energy mode) that are used for charging batteries."), 200f))
			);
	}

	#endregion

	/// <summary>
	/// Turns a priority code back into the word shown in descriptions: -1 deactivated, 0 last, 1
	/// middle, 2 first. Any other value, such as 3 or -2, gives undefined rather than failing, so
	/// unexpected data still renders.
	/// </summary>
	public static string PriorityString (int priority)
	{
		if (priority == -1)
		{
			return _locFile.Get ("String_Deactivated", "deactivated");
		} else if (priority == 0)
		{
			return _locFile.Get ("String_Last", "last");
		} else if (priority == 1)
		{
			return _locFile.Get ("String_Middle", "middle");
		} else if (priority == 2)
		{
			return _locFile.Get ("String_First", "first");
		} else
		{
			return _locFile.Get ("String_Undefined", "undefined");
		}
	}

	/// <summary>
	/// Try-style pair. When ElectricPowerWithDamage is not positive this returns false with an
	/// empty description so callers can skip the line; otherwise it fills description from the
	/// string overload, which repeats the same test. The other bool overloads below follow this
	/// pattern unless noted.
	/// </summary>
	public static bool ElectricEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.ElectricPowerWithDamage > 0)
		{
			description = ElectricEngineDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Shows the damaged power and the priority word. When there is no power, the string overload
	/// returns a fallback message instead, so it can also be used without the bool overload.
	/// </summary>
	public static string ElectricEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.ElectricPowerWithDamage > 0)
		{
			string text = _locFile.Format ("String_ElectricEngineOutputPower", "<b>Electric engine</b> output <<{0} power>> <i>(priority {1})</i>",
				Rounding.R0(zenlelix.ElectricPowerWithDamage).ToLargeReadable(),
				PriorityString (zenlelix.ElectricEnginePriority));
			// The null check comes first so the description works when no ProcessEngine is
			// available; the utilisation comes from the Electric power creator.
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += EngineUtilisation (engine.GetCreator (CreatorType.Electric));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoElectricEnginePowerProvision",
				"No electric engine power provision");
		}
	}

	/// <summary>
	/// Gates on CjeGeneratorPowerOutput being positive, the same test the string overload uses.
	/// </summary>
	public static bool CjeGeneratorEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.CjeGeneratorPowerOutput > 0)
		{
			description = CjeGeneratorEngineDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	public static string CjeGeneratorEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.CjeGeneratorPowerOutput > 0)
		{
			// Shows the damaged output, the efficiency rounded with Rounding.R1 as power per
			// material, and the word for CjeGeneratorPriority.
			string text = _locFile.Format ("String_CjeGeneratorEngineOutputPower", "<b>CJE generator engine</b> output <<{0} power>> (<<{1} power per material>>) <i>(priority {2})</i>",
				Rounding.R0(zenlelix.CjeGeneratorPowerOutputWithDamage).ToLargeReadable(),
				Rounding.R1 (zenlelix.CjeGeneratorPowerOutputEfficiency),
				PriorityString (zenlelix.CjeGeneratorPriority));
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += EngineUtilisation (engine.GetCreator (CreatorType.CjeGenerator));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoCjeGeneratorPowerProvision",
				"No CJE generator power provision");
		}
	}

	public static bool TurbinePowerDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.SteamTurbinePowerWithDamage > 0)
		{
			description = TurbinePowerDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Energy per minute is damaged power times charge factor times 60, so power 10 at factor 0.5
	/// shows 300 energy per minute and 50% of max. The per-material figure reuses
	/// AverageMaterialToSteamPower. Live utilisation comes from the SteamTurbineEnergyProduction
	/// passive change rather than from a power creator.
	/// </summary>
	public static string TurbinePowerDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.SteamTurbinePowerWithDamage > 0)
		{
			string text = _locFile.Format ("String_EnergyPerMaterial", "<b>Steam turbine</b> output <<{0} energy per minute>> ({1}% of max) (<<{2} energy per material>>)",
				Rounding.R0 (zenlelix.SteamTurbinePowerWithDamage * zenlelix.SteamTurbineBatteryChargeFactor * 60).ToLargeReadable(),
				Rounding.R0(zenlelix.SteamTurbineBatteryChargeFactor * 100f),
				Rounding.R0 (zenlelix.AverageMaterialToSteamPower).ToLargeReadable()
				);
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += PassiveUtilisation (engine.GetPassiveChange (PassiveType.SteamTurbineEnergyProduction));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoSteamTurbineEnergyProvision",
				"No steam turbine energy provision");
		}
	}

	public static bool CjeGeneratorDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.CjeGeneratorEnergyOutput > 0)
		{
			description = CjeGeneratorDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Same arithmetic as the turbine line, using CjeGeneratorEnergyOutputWithDamage and its own
	/// charge factor: output 4 at factor 0.25 gives 4 × 0.25 × 60 = 60 energy per minute and 25% of
	/// max.
	/// </summary>
	public static string CjeGeneratorDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.CjeGeneratorEnergyOutput > 0)
		{
			string text = _locFile.Format ("String_CjeGenerator", "<b>CJE Generator</b> output <<{0} energy per minute>> ({1}% of max) (<<{2} energy per material>>)",
				Rounding.R0(zenlelix.CjeGeneratorEnergyOutputWithDamage * zenlelix.CjeGeneratorBatteryChargeFactor * 60).ToLargeReadable(),
				Rounding.R0(zenlelix.CjeGeneratorBatteryChargeFactor * 100f),
				Rounding.R0(zenlelix.CjeGeneratorEnergyOutputEfficiency).ToLargeReadable());
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += PassiveUtilisation (engine.GetPassiveChange (PassiveType.CjeGeneratorEnergyProduction));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoCjeGeneratorEnergyProvision",
				"No CJE generator energy provision");
		}
	}

	public static bool SteamEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.SteamPowerWithDamage > 0)
		{
			description = SteamEngineDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Unlike the turbine line, the power figure is not scaled by the charge factor; the factor is
	/// shown beside it as a battery charge percentage.
	/// </summary>
	public static string SteamEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.SteamPowerWithDamage > 0)
		{
			string text = _locFile.Format ("String_SteamEngineOutputPower", "<b>Steam engine</b> output <<{0} power>> ({1}% battery charge) (<<{2} power per material>>) <i>(priority {3})</i>",
				Rounding.R0(zenlelix.SteamPowerWithDamage).ToLargeReadable(),
				Rounding.R0(zenlelix.SteamEngineBatteryChargeFactor * 100f), 
				Rounding.R1 (zenlelix.AverageMaterialToSteamPower),
				PriorityString (zenlelix.SteamEnginePriority));
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += EngineUtilisation (engine.GetCreator (CreatorType.Steam));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoSteamEnginePowerProvision",
				"No steam engine power provision");
		}
	}

	public static bool FuelEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.EnginePowerWithDamage > 0)
		{
			description = FuelEngineDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Power per material is FuelEngineEfficiency times GameConstants.MaterialToFuelRatio, rounded
	/// with Rounding.R1; utilisation comes from the Fuel power creator.
	/// </summary>
	public static string FuelEngineDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.EnginePowerWithDamage > 0)
		{
			string text = _locFile.Format ("String_FuelEngineOutputPower", "<b>Fuel engine</b> output <<{0} power>> ({1}% battery charge) (<<{2} power per material>>) <i>(priority {3})</i>",
				Rounding.R0(zenlelix.EnginePowerWithDamage).ToLargeReadable(),
				Rounding.R0(zenlelix.FuelEngineBatteryChargeFactor * 100f), 
				Rounding.R1 (zenlelix.FuelEngineEfficiency * GameConstants.MaterialToFuelRatio),
				PriorityString (zenlelix.FuelEnginePriority));
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += EngineUtilisation (engine.GetCreator (CreatorType.Fuel));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoFuelEnginePowerProvision",
				"No fuel engine power provision");
		}
	}

	/// <summary>
	/// The gate checks RTGVolumeWithDamage, while the text shows a different value,
	/// RtgProductionPerSecondWithDamage.
	/// </summary>
	public static bool RtgGenerationDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.RTGVolumeWithDamage > 0)
		{
			description = RtgGenerationDescription (zenlelix, engine);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Per-second production times 60 gives the per-minute figure, so a rate of 2 reads as 120
	/// energy per minute.
	/// </summary>
	public static string RtgGenerationDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.RTGVolumeWithDamage > 0)
		{
			string text = _locFile.Format ("String_RtgCreationEnergyPerMinute", "<b>RTG</b> creation <<{0} energy per minute>>",
				Rounding.R0(zenlelix.RtgProductionPerSecondWithDamage * 60f).ToLargeReadable());
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += PassiveUtilisation (engine.GetPassiveChange (PassiveType.RtgEnergyGrowth));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoRtgProductionCapability", "No RTG production capability");
		}
	}

	/// <summary>
	/// rateFactor is passed unchanged to the string overload as rateModifier.
	/// </summary>
	public static bool HarvestingDescription (
		ConstructableSpecialInfo zenlelix, ProcessEngine engine, float rateFactor, out string description)
	{
		if (zenlelix.HarvestingCapacityWithDamage > 0)
		{
			description = HarvestingDescription (zenlelix, engine, rateFactor);
			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Material per minute is capacity × 6 × rateModifier × 60, so capacity 2 at modifier 1 gives
	/// 720. The power figure is capacity times ResourceGathererAbstract.PowerUsePerFixedUpdate and
	/// is not scaled by rateModifier. Live utilisation comes from the Harvesting power user.
	/// </summary>
	public static string HarvestingDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, float rateModifier)
	{
		if (zenlelix.HarvestingCapacityWithDamage > 0)
		{
			string text = _locFile.Format ("String_MaterialPerMinute", "<b>Harvesting</b> (in RZ) <<{0} material per minute>> but requires {1} power",
				Rounding.R0(zenlelix.HarvestingCapacityWithDamage * 6f * rateModifier * 60f).ToLargeReadable(),
				Rounding.R0(zenlelix.HarvestingCapacityWithDamage * ResourceGathererAbstract.PowerUsePerFixedUpdate).ToLargeReadable());
			if (engine != null && engine.LastUsed.Since < 1f)
			{
				text += UserUtilisation (engine.GetUser (UserType.Harvesting));
			}

			return text;
		} else
		{
			return _locFile.Get ("String_NoMaterialHarvestingCapability",
				"No material harvesting capability");
		}
	}

	/// <summary>
	/// Three formatters build the same green suffix from different sources, each with its own
	/// localisation key. The leading space lets the suffix be appended straight onto a description.
	/// Here the figure is the passive change's K times 100, so a K of 0.8 shows 80.
	/// </summary>
	private static string PassiveUtilisation (PassiveChange passive)
	{
		return _locFile.Format ("String_Utilisation%", " <color=green>(utilisation {0}%)</color>",
			Rounding.R0(passive.K * 100f));
	}

	/// <summary>
	/// Reads FractionUsed from a PowerCreator, so 0.5 shows as utilisation 50%.
	/// </summary>
	private static string EngineUtilisation (PowerCreator engine)
	{
		return _locFile.Format ("String_Utilisation%2", " <color=green>(utilisation {0}%)</color>",
			Rounding.R0(engine.FractionUsed * 100f));
	}
	/// <summary>
	/// Takes an IPowerUser and reads its K, scaled by 100 like the others.
	/// </summary>
	private static string UserUtilisation (IPowerUser passive)
	{
		return _locFile.Format ("String_Utilisation%3", " <color=green>(utilisation {0}%)</color>",
			Rounding.R0(passive.K * 100f));
	}

	/// <summary>
	/// Builds a report of what moving costs at top speed and, when CruiseSpeedValid, at cruise
	/// speed. The block matching the current SpeedSetting is wrapped in &lt;b&gt;…&lt;/b&gt;, and
	/// only that block gets green live percentages, because each provision helper is told whether
	/// its block is the active one. A cost line is added only when its rate is positive, and any
	/// records whether one was; if none was, the built headers are discarded and a single no-cost
	/// message is returned.
	/// </summary>
	public static string MovementCosts (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		var stringBuilder = new StringBuilder ();
		// The opening tag goes in before the header so the header and every top speed cost line
		// are bold.
		if (zenlelix.SpeedSetting == SpeedSetting.TopSpeed)
			stringBuilder.Append ("<b>");
		var any = false;
		// The localised text itself is used as the format string here, so a translation must keep
		// its {0} placeholder for TopSpeed.
		stringBuilder.AppendFormat (_locFile.Get ("String_TopSpeed", "Top speed ({0}m/s) movement costs:\n\t"),
			Rounding.R0(zenlelix.TopSpeed));
		if (zenlelix.PowerPerStepUsedToAchieveTopSpeed > 0)
		{
			any = true;
			stringBuilder.Append (_locFile.Format ("String_Power", "<<{0} power>> {1} ",
				Rounding.R0(zenlelix.PowerPerStepUsedToAchieveTopSpeed).ToLargeReadable(),
				PowerUserMovementCostProvision (engine, zenlelix.SpeedSetting == SpeedSetting.TopSpeed)));
		}

		if (zenlelix.FuelPerSecondUsedToAchieveTopSpeed > 0)
		{
			any = true;
			// Fuel per second times 60 gives fuel per minute, and dividing by
			// GameConstants.MaterialToFuelRatio states it as material; 2 per second with a ratio
			// of 4 would show 30.
			stringBuilder.Append (_locFile.Format ("String_FuelPerMinute", "<<{0} material per minute for CJE>> {1} ",
				Rounding.R0 (zenlelix.FuelPerSecondUsedToAchieveTopSpeed * 60f / GameConstants.MaterialToFuelRatio).ToLargeReadable(),
				PassiveMovementCostProvision (engine, PassiveType.MovementFromFuel,
					zenlelix.SpeedSetting == SpeedSetting.TopSpeed)));
		}

		if (zenlelix.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets > 0)
		{
			any = true;
			// Steam costs are already in material per second, so only the ×60 conversion to per
			// minute applies.
			stringBuilder.Append (_locFile.Format ("String_MaterialPerMinute3", "<<{0} material per minute for Steam>> {1} ",
				Rounding.R0(zenlelix.MaterialPerSecondUsedToAchieveTopSpeedWithSteamPropellersAndJets * 60f).ToLargeReadable(),
				PassiveMovementCostProvision (engine, PassiveType.MovementFromMaterials,
					zenlelix.SpeedSetting == SpeedSetting.TopSpeed)));
		}

		// Closes the top speed bold. When CruiseSpeed is selected but CruiseSpeedValid is false,
		// nothing in the report ends up bold and no percentages are shown.
		if (zenlelix.SpeedSetting == SpeedSetting.TopSpeed)
			stringBuilder.Append ("</b>");

		// cruise speed
		if (zenlelix.CruiseSpeedValid)
		{
			if (zenlelix.SpeedSetting == SpeedSetting.CruiseSpeed)
				stringBuilder.Append ("<b>");
			// The leading \n in the cruise header starts this block on its own line after the top
			// speed costs.
			stringBuilder.Append (_locFile.Format ("String_CruiseSpeed", "\nCruise speed ({0}m/s) movement costs:\n\t",
				Rounding.R0(zenlelix.CruiseSpeed)));
			if (zenlelix.PowerPerStepUsedToAchieveCruiseSpeed > 0)
			{
				any = true;
				stringBuilder.Append (_locFile.Format ("String_Power", "<<{0} power>> {1} ",
					Rounding.R0(zenlelix.PowerPerStepUsedToAchieveCruiseSpeed).ToLargeReadable(),
					PowerUserMovementCostProvision (engine, zenlelix.SpeedSetting == SpeedSetting.CruiseSpeed)));
			}

			if (zenlelix.FuelPerSecondUsedToAchieveCruiseSpeed > 0)
			{
				any = true;
				stringBuilder.Append (_locFile.Format ("String_FuelPerMinute", "<<{0} material per minute for CJE>> {1} ",
					Rounding.R0 (zenlelix.FuelPerSecondUsedToAchieveCruiseSpeed * 60f / GameConstants.MaterialToFuelRatio).ToLargeReadable(),
					PassiveMovementCostProvision (engine, PassiveType.MovementFromFuel,
						zenlelix.SpeedSetting == SpeedSetting.CruiseSpeed)));
			}

			if (zenlelix.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets > 0)
			{
				any = true;
				stringBuilder.Append (_locFile.Format ("String_MaterialPerMinute4", "<<{0} material per minute for Steam>> {1} ",
					Rounding.R0(zenlelix.MaterialPerSecondUsedToAchieveCruiseSpeedWithSteamPropellersAndJets * 60f).ToLargeReadable(),
					PassiveMovementCostProvision (engine, PassiveType.MovementFromMaterials,
						zenlelix.SpeedSetting == SpeedSetting.CruiseSpeed)));
			}

			if (zenlelix.SpeedSetting == SpeedSetting.CruiseSpeed)
				stringBuilder.Append ("</b>");
		}

		// any spans both blocks, so a craft whose only costs are at cruise speed still gets the
		// built text.
		if (any)
		{
			return stringBuilder.ToString ();
		} else
		{
			return _locFile.Get ("String_CostsNoPower", "Costs no power or material to move");
		}
	}

	/// <summary>
	/// Returns the green percentage of the given passive change's K only for the active block, with
	/// an engine, and when LastUsed.Since is below 1. Every other case yields an empty string, so
	/// the cost line ends with just its trailing space.
	/// </summary>
	private static string PassiveMovementCostProvision (ProcessEngine engine, PassiveType type, bool use)
	{
		if (!use)
		{
			return "";
		} else if (engine == null)
		{
			return "";
		} else if (engine.LastUsed.Since < 1f)
		{
			return string.Format ("<color=green>{0}%</color>",
				Rounding.R0(engine.GetPassiveChange (type).K * 100f));
		} else
		{
			return "";
		}
	}

	/// <summary>
	/// Same rule for the MovementFromPower user, but the test is Since &gt; 1, so a Since of
	/// exactly 1 still prints the percentage here while the passive helper would print nothing.
	/// </summary>
	private static string PowerUserMovementCostProvision (ProcessEngine engine, bool use)
	{
		if (!use || engine == null || engine.LastUsed.Since > 1f)
		{
			return "";
		} else
		{
			return string.Format ("<color=green>{0}%</color>",
				Rounding.R0(engine.GetUser (UserType.MovementFromPower).K * 100f));
		}
	}

	/// <summary>
	/// Unlike the other bool overloads, this one returns true even when the refinery cannot run
	/// yet, filling description with how much material is needed and how much is held, so callers
	/// still show the line. It returns false only when CommodityProductionPerSecondWithDamage is
	/// not positive.
	/// </summary>
	public static bool FuelGenerationDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine, out string description)
	{
		if (zenlelix.CommodityProductionPerSecondWithDamage > 0)
		{
			// Material equal to GameConstants.MaterialNeededToRunRefinery is already enough.
			if (zenlelix.Material >= GameConstants.MaterialNeededToRunRefinery)
			{
				description = FuelGenerationDescription (zenlelix, engine);
			} else
			{
				description = _locFile.Format ("String_Materials", "You <<need {0} materials>> before refinery can operate. You have {1}.",
					GameConstants.MaterialNeededToRunRefinery.ToLargeReadable(), zenlelix.Material.ToLargeReadable());
			}

			return true;
		} else
		{
			description = "";
			return false;
		}
	}

	/// <summary>
	/// Applies the same two checks: no production gives the no-capability message, too little
	/// material gives the needed-versus-held message, and otherwise the pipeline text is returned.
	/// </summary>
	public static string FuelGenerationDescription (ConstructableSpecialInfo zenlelix, ProcessEngine engine)
	{
		if (zenlelix.CommodityProductionPerSecondWithDamage > 0)
		{
			var result = "";
			if (zenlelix.Material >= GameConstants.MaterialNeededToRunRefinery)
			{
				if (zenlelix.CommodityProductionPerSecondWithDamage > 0)
				{
					result = DescripeFuelPipeline (zenlelix.CommodityProductionPerSecondWithDamage,
						zenlelix.CommodityProductionEfficiency, engine, PassiveType.RunningARefinery);
				}
			} else
			{
				result = _locFile.Format ("String_Materials", "You <<need {0} materials>> before refinery can operate. You have {1}.",
					GameConstants.MaterialNeededToRunRefinery.ToLargeReadable(), zenlelix.Material.ToLargeReadable());
			}

			return result;
		} else
		{
			return _locFile.Get ("String_NoFuelProductionCapability",
				"No fuel production capability");
		}
	}

	/// <summary>
	/// Output per minute is production times 60. Cost per minute is production divided by
	/// efficiency, times 60, and an efficiency of 0 or less shows cost 0 instead of dividing.
	/// Production 0.5 with efficiency 2 reads 30 per minute at 15 material per minute.
	/// </summary>
	private static string DescripeFuelPipeline (float production, float efficiency, ProcessEngine engine, PassiveType type)
	{
		var text = _locFile.Format ("String_FuelProductionFuelPerMinute", "Refinery produces global-commodities at <<{0} per minute>> at cost of {1} material per minute",
			Rounding.R0(production * 60f).ToLargeReadable(),
				Rounding.R0(efficiency > 0f ? production / efficiency * 60f : 0f).ToLargeReadable());
		if (engine != null && engine.LastUsed.Since < 1f)
		{
			text += PassiveUtilisation (engine.GetPassiveChange (type));
		}

		// The closing ". " comes after any utilisation suffix, so the sentence ends after the
		// percentage.
		text += ". ";
		return text;
	}
}
}
