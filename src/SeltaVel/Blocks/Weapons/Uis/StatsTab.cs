/*
 * Builds a stats tab for a weapon block in a console window. CalculateStats reads cost, volume,
 * weight, firepower, ammo, power and projectile health from the focused block and from its node's
 * components. It derives per-firepower ratios and the cost of an engine to power the weapon, then
 * packs everything into one CalculatedStats value. Build passes that value to up to three tables
 * and an optional engine note. Tables fill cell by cell through AddInterpretter, so each row must
 * add as many cells as the column count given to CreateTableSegment.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using System;
using System.Collections.Generic;

namespace SeltaVel.Blocks.Weapons.Uis
{
	public class StatsTab : SuperScreen<IBlockWithFirepowerStats>
	{
		/// <summary>
		/// Snapshot of every figure the tables display, filled once per Build by CalculateStats so
		/// all tables show the same numbers.
		/// </summary>
		protected struct CalculatedStats
		{
			public float Materials;

			public float Volume;

			public float Weight;

			public float Firepower;

			public float MaterialPerFirepower;

			public float VolumePerFirepower;

			public float WeightPerFirepower;

			public float AmmoPerSec;

			public float PowerPerSec;

			public float HealthPerSec;

			public float AmmoPerFirepower;

			/// <summary>
			/// Up-front material cost of an engine that supplies PowerPerSec, at 5 power per
			/// material.
			/// </summary>
			public float EngineCost;

			/// <summary>
			/// Volume of that engine, at 50 power per volume.
			/// </summary>
			public float EngineVolume;

			/// <summary>
			/// Material consumed per minute: ammo converted to material plus engine fuel at 600
			/// power per material.
			/// </summary>
			public float Mat1Min;

			/// <summary>
			/// Mat1Min expressed as storage volume, using the configured raw resource storage per
			/// volume.
			/// </summary>
			public float Vol1Min;

			public float PowerPerFirepower;

			public float HealthPerMaterial;

			/// <summary>
			/// Ammo figures are converted to material by dividing by
			/// GameConstants.MaterialToAmmoRatio, so the Material/s rows show material rather than
			/// ammo.
			/// </summary>
			public float MaterialPerSec => AmmoPerSec / GameConstants.MaterialToAmmoRatio;

			public float MaterialAsAmmoPerFirepower => AmmoPerFirepower / GameConstants.MaterialToAmmoRatio;
		}

		/// <summary>
		/// Shared localisation file; each Get call passes an English fallback alongside its key.
		/// </summary>
		public static ILocFile _locFile;

		public override Content Name => new Content(_locFile.Get("Tab_Stats", "Stats"), new ToolTip(_locFile.Get("Tab_Stats_Tip", "Cost, volume and other stats of the weapon"), 200f), "stats");

		public override Action OnSelectTab { get; set; }

		public Action<ConsoleWindow> ExtraTableBuilder { get; }

		/// <summary>
		/// Loads the localisation file once, before any instance or the Name property can use it.
		/// </summary>
		static StatsTab()
		{
			_locFile = Loc.GetFile("Weapons_StatsTab");
		}

		/// <summary>
		/// extraTableBuilder is optional; when given, it receives the window and can add its own
		/// segments during Build.
		/// </summary>
		public StatsTab(ConsoleWindow window, IBlockWithFirepowerStats focus, Action<ConsoleWindow> extraTableBuilder = null)
			: base(window, focus)
		{
			// Selecting the tab calls TriggerScreenRebuild, so the stats are recalculated.
			OnSelectTab = TriggerScreenRebuild;
			ExtraTableBuilder = extraTableBuilder;
		}

		public override void Build()
		{
			// Stats are recalculated on every Build rather than cached, so they reflect the
			// block's current node components.
			CalculatedStats stats = CalculateStats();
			// Runs before the standard tables, so any extra content is added first.
			ExtraTableBuilder?.Invoke(Window);
			AddBaseStatTable(stats);
			AddAmmoPowerStatTable(stats);
			AddOverTimeStatsTable(stats);
			// The engine note explains the constants behind the over-time figures, so it only
			// appears when the weapon uses power.
			if (stats.PowerPerSec > 0f)
			{
				AddInfoSection();
			}
		}

		protected void AddBaseStatTable(CalculatedStats stats)
		{
			CreateHeader(_locFile.Get("Tab_Stats_Header", "Cost and volume stats"), new ToolTip(_locFile.Get("Tab_Stats_Header_Tip", "Basic materials cost and volume stats"), 200f));
			// Four columns match the four cells AddDataRow adds, and eight rows match the eight
			// AddDataRow calls below.
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(4, 8);
			screenSegmentTable.SpaceAbove = 5f;
			screenSegmentTable.SqueezeTable = true;
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_Materials", "Material cost"), Rounding.R0(stats.Materials));
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_Volume", "Total volume"), Rounding.R0(stats.Volume));
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_Weight", "Total weight"), Rounding.R0(stats.Weight));
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_Firepower", "Firepower"), Rounding.R2(stats.Firepower));
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_MaterialPerFirepower", "Material/firepower"), Rounding.R1(stats.MaterialPerFirepower));
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_VolumePerFirepower", "Volume/firepower"), Rounding.R2(stats.VolumePerFirepower));
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_WeightPerFirepower", "Weight/Firepower"), Rounding.R2(stats.WeightPerFirepower));
			// Computed here rather than in CalculateStats.
			AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_CostPerVolume", "Cost/volume"), Rounding.R1(stats.Materials / stats.Volume));
		}

		protected void AddAmmoPowerStatTable(CalculatedStats stats)
		{
			CreateHeader(_locFile.Get("Tab_Stats_AmmoPowerHeader", "Ammo, power and health stats"), new ToolTip(_locFile.Get("Tab_Stats_AmmoPowerHeader_Tip", "Ammo use, power use and projectile health output for sustained fire"), 200f));
			// Row count is summed from the stats that are above zero.
			int rowCount = ((stats.AmmoPerSec > 0f) ? 1 : 0) + ((stats.AmmoPerSec > 0f) ? 1 : 0) + ((stats.PowerPerSec > 0f) ? 1 : 0) + ((stats.HealthPerSec > 0f) ? 1 : 0) + ((stats.AmmoPerFirepower > 0f) ? 1 : 0) + ((stats.PowerPerFirepower > 0f) ? 1 : 0) + ((stats.HealthPerMaterial > 0f) ? 1 : 0);
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(4, rowCount);
			screenSegmentTable.SpaceAbove = 5f;
			// Both health rows depend on HealthPerSec. The second scales per-material health by
			// 100; for example, 2 health/s on a 400-material weapon gives 0.005 × 100 = 0.5.
			if (stats.HealthPerSec > 0f)
			{
				AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_HealthPerSec", "Projectile health/s"), Rounding.R2(stats.HealthPerSec));
				AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_HealthPerMaterial", "Health/s for 100 material"), Rounding.R2(100f * stats.HealthPerMaterial));
			}
			// A row is added only for a value above zero, so a weapon with no ammo, power or
			// health output shows fewer rows.
			if (stats.AmmoPerSec > 0f)
			{
				AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_AmmoPerSec", "Material/s"), Rounding.R2(stats.MaterialPerSec));
			}
			if (stats.AmmoPerFirepower > 0f)
			{
				AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_AmmoPerFirepower", "Material/s for 1 firepower"), Rounding.R3(stats.MaterialAsAmmoPerFirepower));
			}
			if (stats.PowerPerSec > 0f)
			{
				AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_PowerPerSec", "Power use"), Rounding.R2(stats.PowerPerSec));
			}
			if (stats.PowerPerFirepower > 0f)
			{
				AddDataRow(screenSegmentTable, _locFile.Get("Tab_Stats_PowerPerFirepower", "Power use for 1 firepower"), Rounding.R2(stats.PowerPerFirepower));
			}
		}

		protected void AddOverTimeStatsTable(CalculatedStats stats)
		{
			CreateHeader(_locFile.Get("Header_OverTimeStatistics", "Total cost and volume, including ammo and energy used over X minutes"));
			// Each entry becomes one column of the table and is the X in the "over X minutes"
			// totals.
			List<int> minuteCounts = new List<int> { 3, 5, 10, 30, 60 };
			// There is one label column plus one column per minute count. Cells fill row by row,
			// so each row must add exactly minuteCounts.Count + 1 interpretters, label first.
			ScreenSegmentTable screenSegmentTable = CreateTableSegment(minuteCounts.Count + 1, 5);
			screenSegmentTable.SqueezeTable = true;
			// Blank cell above the label column, so the minute headers line up with the value
			// columns.
			screenSegmentTable.AddInterpretter(new Empty());
			foreach (int minutes in minuteCounts)
			{
				screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick($"{minutes}"));
			}
			string materialPerFirepowerTip = _locFile.Get("Header_OverTimeStatistics_MaterialPerFirepower_Tip", "Cost for 1 firepower including the weapon parts, engine parts and materials used over X minutes");
			screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_MaterialPerFirepower", "Material/firepower"), materialPerFirepowerTip));
			foreach (int minutes in minuteCounts)
			{
				// Weapon materials plus engine cost plus material burned over the period. For
				// example, 100 materials, 300 power and no ammo give EngineCost 60 and Mat1Min 30,
				// so 10 minutes totals 100 + 60 + 300 = 460.
				float totalCost = stats.Materials + stats.EngineCost + (float)minutes * stats.Mat1Min;
				screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick($"<<{Rounding.R1(totalCost / stats.Firepower)}>>", materialPerFirepowerTip));
			}
			string volumePerFirepowerTip = _locFile.Get("Header_OverTimeStatistics_FirepowerPerVolume_Tip", "Volume for 1 firepower including the weapon parts, engine parts and materials used over X minutes");
			screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_FirepowerPerVolume", "Volume/firepower"), volumePerFirepowerTip));
			foreach (int minutes in minuteCounts)
			{
				// Same sum for volume: weapon volume, engine volume, and stored material volume
				// for the period.
				float totalVolume = stats.Volume + stats.EngineVolume + (float)minutes * stats.Vol1Min;
				screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick($"<<{Rounding.R1(totalVolume / stats.Firepower)}>>", volumePerFirepowerTip));
			}
			string materialsTip = _locFile.Get("Header_OverTimeStatistics_Materials_Tip", "Total cost of the weapon parts, engine parts and materials used over X minutes");
			screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Materials", "Material cost"), materialsTip));
			foreach (int minutes in minuteCounts)
			{
				float totalCost = stats.Materials + stats.EngineCost + (float)minutes * stats.Mat1Min;
				screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick($"<<{Rounding.R0(totalCost)}>>", materialsTip));
			}
			string volumeTip = _locFile.Get("Header_OverTimeStatistics_Volume_Tip", "Total volume occupied by the weapon parts, engine parts and materials used over X minutes");
			screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("Header_OverTimeStatistics_Volume", "Volume"), volumeTip));
			foreach (int minutes in minuteCounts)
			{
				float totalVolume = stats.Volume + stats.EngineVolume + (float)minutes * stats.Vol1Min;
				screenSegmentTable.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick($"<<{Rounding.R1(totalVolume)}>>", volumeTip));
			}
		}

		private void AddInfoSection()
		{
			CreateSpace();
			ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment();
			// The 600, 50 and 5 shown here are the same divisors CalculateStats applies to power
			// for fuel, engine volume and engine cost.
			screenSegmentStandard.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Format("Display_EngineInfo", "Over time stats use an engine with <<{0}>> power/material, <<{1}>> power/volume\nand <<{2}>> power/material up-front cost", 600f, 50f, 5f)));
			CreateSpace(20);
		}

		/// <summary>
		/// Adds one row of four cells: blank, label, value, blank. This matches the four-column
		/// tables.
		/// </summary>
		protected void AddDataRow(ScreenSegmentTable table, string text, float value)
		{
			table.AddInterpretter(new Empty());
			table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(text));
			table.AddInterpretter(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick($"<<{value}>>"));
			table.AddInterpretter(new Empty());
		}

		protected CalculatedStats CalculateStats()
		{
			// Starting values come from the focused block alone; the node loop below adds its
			// components' cost, volume and weight.
			float materials = _focus.item.GetInventoryMaterialCostWithResources();
			int volume = _focus.item.SizeInfo.ArrayPositionsUsed;
			float weight = _focus.item.Weight;
			float firepower = _focus.GetFirePower();
			float powerUsed = _focus.GetPowerUsed();
			float ammoPerSec = _focus.GetAmmoPerSec();
			float projectileHealthPerSec = _focus.GetProjectileHealthPerSec();
			NodeAbstract node = null;
			// Tries each block type that exposes a Node, in order. The first match supplies the
			// node, and if nothing matches, node stays null.
			AdvCannonFiringPiece advCannonFiringPiece = _focus as AdvCannonFiringPiece;
			if (advCannonFiringPiece != null)
			{
				node = advCannonFiringPiece.Node;
			}
			else
			{
				CannonFiringPiece cannonFiringPiece = _focus as CannonFiringPiece;
				if (cannonFiringPiece != null)
				{
					node = cannonFiringPiece.Node;
				}
				else
				{
					MissileControl missileControl = _focus as MissileControl;
					if (missileControl != null)
					{
						node = missileControl.Node;
					}
					else
					{
						ParticleCannon particleCannon = _focus as ParticleCannon;
						if (particleCannon != null)
						{
							node = particleCannon.Node;
						}
						else
						{
							LaserMultipurpose laserMultipurpose = _focus as LaserMultipurpose;
							if (laserMultipurpose != null)
							{
								node = laserMultipurpose.Node;
							}
							else
							{
								LaserCombiner laserCombiner;
								// A laser combiner counts only when it is promised to a laser with
								// a governing block. It then takes that block's node, firepower
								// and power use, but keeps its own ammo and projectile health
								// figures.
								if ((laserCombiner = _focus as LaserCombiner) != null && laserCombiner.LaserPromisedTo != null && laserCombiner.LaserPromisedTo.GoverningBlock != null)
								{
									node = laserCombiner.LaserPromisedTo.GoverningBlock.Node;
									firepower = laserCombiner.LaserPromisedTo.GoverningBlock.GetFirePower();
									powerUsed = laserCombiner.LaserPromisedTo.GoverningBlock.GetPowerUsed();
								}
							}
						}
					}
				}
			}
			// Sums the first CurrentComponentCount entries of the node's component list into
			// materials, volume and weight.
			if (node != null)
			{
				for (int i = 0; i < node.ComponentList.CurrentComponentCount; i++)
				{
					materials += node.ComponentList.Blocks[i].item.GetInventoryMaterialCostWithResources();
					volume += node.ComponentList.Blocks[i].item.SizeInfo.ArrayPositionsUsed;
					weight += node.ComponentList.Blocks[i].item.Weight;
				}
			}
			// Storage per volume comes from the current configurable constants and converts
			// material per minute into volume per minute.
			float storagePerVolume = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<RawResourceStoragePerVolumeAttribute>().Value;
			// Material per second: ammo converted to material, plus power turned into material at
			// 600 power per material. For example, 300 power with no ammo gives 0.5.
			float mat1s = ammoPerSec / GameConstants.MaterialToAmmoRatio + powerUsed / 600f;
			CalculatedStats result = default(CalculatedStats);
			result.Materials = materials;
			result.Volume = volume;
			// Weight is stored multiplied by 100 for display. The per-firepower weight below is
			// computed from the raw sum.
			result.Weight = weight * 100f;
			result.Firepower = firepower;
			// Ratios become 0 when firepower is 0 instead of dividing, and zero-valued rows are
			// then hidden in the ammo and power table.
			result.MaterialPerFirepower = ((firepower == 0f) ? 0f : (materials / firepower));
			result.VolumePerFirepower = ((firepower == 0f) ? 0f : ((float)volume / firepower));
			result.WeightPerFirepower = ((firepower == 0f) ? 0f : (weight / firepower));
			result.AmmoPerSec = ammoPerSec;
			result.PowerPerSec = powerUsed;
			result.HealthPerSec = projectileHealthPerSec;
			result.AmmoPerFirepower = ((firepower == 0f) ? 0f : (ammoPerSec / firepower));
			result.PowerPerFirepower = ((firepower == 0f) ? 0f : (powerUsed / firepower));
			result.HealthPerMaterial = projectileHealthPerSec / materials;
			// For example, 300 power gives EngineCost 60 and EngineVolume 6.
			result.EngineCost = powerUsed / 5f;
			result.EngineVolume = powerUsed / 50f;
			// mat1s of 0.5 gives Mat1Min 30, and Vol1Min is 30 divided by storagePerVolume.
			result.Mat1Min = mat1s * 60f;
			result.Vol1Min = mat1s * 60f / storagePerVolume;
			return result;
		}
	}
}
