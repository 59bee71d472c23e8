/*
 * Reads the construct's altitude against one of five reference surfaces, chosen by AltitudeType,
 * and sends it as a float to every output on each Run. BreadBoard.RunBoard calls SetConstruct
 * before each board run, and while no construct is set Alt returns 0. A dropdown menu is built
 * once in the static constructor and shared by all instances. Each menu item carries an
 * AltitudeGaugeType, and choosing one writes AltitudeType.Us, which Alt reads on the next Run or
 * GetString.
 */
using System;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.ComponentTypes.Bases;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;
namespace SeltaVel.Blocks
{
	[LocalBoardComponentScraped("###Breadboards_AltitudeInput.Attribute_Altitude", "Altitude", "Your vehicle's altitude is output.")]
	public class AltitudeInput : BreadboardModuleInput
	{
		public override Guid ComponentTypeId
		{
			get
			{
				// The Guid is built from the same fixed string on every read, so every instance
				// reports the same identifier.
				return new Guid("ae46572b-dff8-4153-97dc-146108f3a64f");
			}
		}

		public override string Description
		{
			get
			{
				return AltitudeInput._locFile.Get("String_Description", "Outputs the altitude of the vehicle to all connected outputs.", true);
			}
		}

		/// <summary>
		/// Selects which branch Alt takes; it defaults to SeaLevel, so a newly placed component
		/// reports height above mean sea level.
		/// </summary>
		[LocalVariableScraped(0U, "###Breadboards_AltitudeInput.Attribute_AltitudeType", "Altitude type", "")]
		public Var<AltitudeGaugeType> AltitudeType { get; set; } = new Var<AltitudeGaugeType>(AltitudeGaugeType.SeaLevel);
		public AltitudeInput()
		{
			// Starts with one output, which matches MinOutputs of 1.
			this.Width.AlterDefault(50f);
			this.CreateOutput(false);
		}

		public override string GetString()
		{
			// The altitude is rounded with Rounding.R0 and then placed into the localised "{0}m"
			// pattern.
			return AltitudeInput._locFile.Format("String_M", "{0}m", new object[]
			{
				Rounding.R0(this.Alt())
			});
		}

		public override string DescribeOutput(int i)
		{
			return AltitudeInput._locFile.Get("Return_VehicleAltitudeIsOutput", "The vehicle altitude is output here in meters", true);
		}

		public override bool Run()
		{
			// The same value goes to every output, and true is returned even when no construct is
			// set and 0 is sent.
			base.AssignToOutputs<float>(this.Alt());
			return true;
		}

		private float Alt()
		{
			// This guards the period before RunBoard has called SetConstruct, or a null construct,
			// by returning 0 instead of dereferencing null.
			if (this._construct == null)
			{
				return 0f;
			}
			float result = 0f;
			// Each case reads one altitude property of the construct; for example, TerrainLevel
			// reads AltitudeOfComAboveTerrain and ignores water.
			switch (this.AltitudeType.Us)
			{
			case AltitudeGaugeType.SeaLevel:
				result = this._construct.AltitudeOfComAboveMeanSeaLevel;
				break;
			case AltitudeGaugeType.TerrainAndSea:
				result = this._construct.AltitudeOfComAboveMeanSeaOrGroundLevel;
				break;
			case AltitudeGaugeType.WaveLevel:
				result = this._construct.AltitudeOfComAboveSeaWaveLevel;
				break;
			case AltitudeGaugeType.TerrainAndWave:
				result = this._construct.AltitudeOfComAboveSeaWaveOrGroundLevel;
				break;
			case AltitudeGaugeType.TerrainLevel:
				result = this._construct.AltitudeOfComAboveTerrain;
				break;
			default:
				// A value outside the five handled cases throws, and the exception leaves Run or
				// GetString uncaught here.
				throw new ArgumentOutOfRangeException();
			}
			return result;
		}

		public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			base.PopulateStandardSegment(segment, displayer);
			// Adds the control for creating more outputs, bounded by MaxOutputs and MinOutputs
			// below.
			base.CreateAddOutputButton(segment, displayer);
		}

		public override string DescribeOutputLink(int index)
		{
			return AltitudeInput._locFile.Get("Return_OurAltitude", "Our altitude [m]", true);
		}

		public override int MaxOutputs
		{
			get
			{
				return 5;
			}
		}

		public override int MinOutputs
		{
			get
			{
				return 1;
			}
		}

		public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
			// The 1x1 segment holds only the altitude-type dropdown. The first delegate tests
			// whether an item equals the current AltitudeType, and the second stores the chosen
			// value.
			segment.Resize(1, 1);
			segment.AddInterpretter(new DropDown<AltitudeInput, AltitudeGaugeType>(this, AltitudeInput.DropDownMenu, (AltitudeInput I, AltitudeGaugeType f) => I.AltitudeType.Us == f, delegate(AltitudeInput I, AltitudeGaugeType f)
			{
				I.AltitudeType.Us = f;
			}));
		}

		/// <summary>
		/// Shared by all instances and assigned first in the static constructor, before any
		/// instance member can read it.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// A single menu instance serves every AltitudeInput; each item's ObjectForAction is the
		/// AltitudeGaugeType applied when that item is chosen.
		/// </summary>
		private static readonly DropDownMenuAlt<AltitudeGaugeType> DropDownMenu;

		static AltitudeInput()
		{
			// Loaded before the menu because every item name and tooltip below is read from this
			// file.
			AltitudeInput._locFile = Loc.GetFile("Breadboards_AltitudeInput");
			try
			{
				DropDownMenu = new DropDownMenuAlt<AltitudeGaugeType>(TextAnchor.MiddleCenter);
				// The item order is sea, wave, terrain, terrain-and-sea and terrain-and-wave,
				// which differs from the order of the switch in Alt.
				AltitudeInput.DropDownMenu.SetItems(new DropDownMenuAltItem<AltitudeGaugeType>[]
				{
					new DropDownMenuAltItem<AltitudeGaugeType>
					{
						Name = AltitudeInput._locFile.Get("DropDown_AltitudeAboveAverageSeaLevel", "Altitude above average sea level", true),
						ToolTip = AltitudeInput._locFile.Get("DropDown_AltitudeAboveAverageSeaLevel_Tip", "Use altitude above average sea level (which is 0)", true),
						ObjectForAction = AltitudeGaugeType.SeaLevel
					},
					new DropDownMenuAltItem<AltitudeGaugeType>
					{
						Name = AltitudeInput._locFile.Get("DropDown_AltitudeAboveWaveLevel", "Altitude above wave level", true),
						ToolTip = AltitudeInput._locFile.Get("DropDown_AltitudeAboveWaveLevel_Tip", "Use altitude above waves level (measured at the centre of mass of the vehicle)", true),
						ObjectForAction = AltitudeGaugeType.WaveLevel
					},
					new DropDownMenuAltItem<AltitudeGaugeType>
					{
						Name = AltitudeInput._locFile.Get("DropDown_AltitudeAboveTerrain", "Altitude above terrain", true),
						ToolTip = AltitudeInput._locFile.Get("DropDown_AltitudeAboveTerrain_Tip", "Use altitude above the terrain (ignores water)", true),
						ObjectForAction = AltitudeGaugeType.TerrainLevel
					},
					new DropDownMenuAltItem<AltitudeGaugeType>
					{
						Name = AltitudeInput._locFile.Get("DropDown_AltitudeAboveTerrainAndAverageSeaLevel", "Altitude above terrain and average sea level", true),
						ToolTip = AltitudeInput._locFile.Get("DropDown_AltitudeAboveTerrainAndAverageSeaLevel_Tip", "Use altitude above the terrain and average sea level", true),
						ObjectForAction = AltitudeGaugeType.TerrainAndSea
					},
					new DropDownMenuAltItem<AltitudeGaugeType>
					{
						Name = AltitudeInput._locFile.Get("DropDown_AltitudeAboveTerrainAndWaveLevel", "Altitude above terrain and wave level", true),
						ToolTip = AltitudeInput._locFile.Get("DropDown_AltitudeAboveTerrainAndWaveLevel_Tip", "Use altitude above the terrain and wave level", true),
						ObjectForAction = AltitudeGaugeType.TerrainAndWave
					}
				});
			}
			catch (Exception)
			{
			}
		}
	}
}
