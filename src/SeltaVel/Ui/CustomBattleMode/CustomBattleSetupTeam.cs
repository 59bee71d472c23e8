/*
 * Holds one team's custom-battle setup: its name, fleet colors, layout spacing and the blueprints
 * it fields, with runtime placement fields kept out of JSON. The team takes a localized default
 * name through TryDefaultRename until Rename gives it a non-empty one. Once GLobalPosition and
 * GLobalRotation are set, SetBlueprintGlobalPositions arranges the blueprints in rows and writes
 * each one's world pose.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ui.CustomBattleMode
{
	[System.Serializable]
	public class CustomBattleSetupTeam
	{
		/// <summary>
		/// A given name clears DefaultName, so later TryDefaultRename calls leave it unchanged.
		/// </summary>
		public CustomBattleSetupTeam(string name) : this()
		{
			Name = name;
			DefaultName = false;
		}

		public bool IsPlayerTeam = false;

		public static ILocFile _locFile;

		public List<CustomBattleBlueprint> Blueprints;

		public string Name;

		public bool DefaultName = true;

		public Color[] FleetColors;

		public int MaxBlueprintsPerRow = 100;

		public float RowSpacing = 200;

		public float ColumnSpacing = 200;

		public float StartingMaterial = 0;

		[JsonIgnore]
		public Vector3 GLobalPosition;

		[JsonIgnore]
		public Quaternion GLobalRotation;

		static CustomBattleSetupTeam()
		{
			CustomBattleSetupTeam._locFile = Loc.GetFile("CustomBattles_TeamSetup");
		}

		public CustomBattleSetupTeam()
		{
			DefaultName = true;
			Blueprints = new List<CustomBattleBlueprint>();
			FleetColors = new Color[4];
		}

		public void Rename(string newName)
		{
			// An empty name hands naming back to TryDefaultRename.
			DefaultName = (newName.Length == 0);
			Name = newName;
		}

		public bool TryDefaultRename(int i)
		{
			if (DefaultName)
			{
				// With the fallback text, i = 2 gives "Team 2".
				Name = _locFile.Format("String_Team", "Team {0}", i);
				return true;
			}
			return false;
		}

		public CustomBattleBlueprint AddBlueprint(string fileName, CustomBattleSettings settings)
		{
			return AddBlueprint(new CustomBattleBlueprint(fileName, true)
			{
				SpawnAngle = settings.BlueprintSpawnAngleDefault,
				SpawnAltitude = settings.BlueprintSpawnAltitudeDefault
			});
		}

		public CustomBattleBlueprint AddBlueprint(CustomBattleBlueprint blueprint)
		{
			Blueprints.Add(blueprint);
			return blueprint;
		}

		public bool RemoveBlueprint(CustomBattleBlueprint blueprint)
		{
			return Blueprints.Remove(blueprint);
		}

		[JsonIgnore]
		public int TotalBlocksCount => Blueprints.Sum(blueprint => blueprint.BlockCount);

		[JsonIgnore]
		public float TotalMaterialCost => Blueprints.Sum(blueprint => blueprint.MaterialCost);

		public void SetBlueprintGlobalPositions()
		{
			// Ceiling division: 250 blueprints at 100 per row give 3 rows. With no blueprints it
			// still yields one row, which holds zero entries.
			int rowCount = (Blueprints.Count - 1) / MaxBlueprintsPerRow + 1;
			int index = 0;
			Vector3 columnOffset = Vector3.zero;
			for (int r = 0; r < rowCount; r++) {
				int blueprintsInRow = System.Math.Min(MaxBlueprintsPerRow, Blueprints.Count - index);
				// Centers the row: 3 blueprints at spacing 200 start 200 to the right, and each
				// later slot moves 200 further left, giving 200, 0, -200.
				Vector3 rowOffset = GLobalRotation * ((blueprintsInRow - 1) / 2f * RowSpacing * Vector3.right);
				for (int c = 0; c < blueprintsInRow; c++) {
					CustomBattleBlueprint customBattleBlueprint = Blueprints[index];
					Vector3 position = GLobalPosition + columnOffset + rowOffset;
					// Each blueprint's own altitude replaces the rotated height.
					position.y = customBattleBlueprint.SpawnAltitude;
					Quaternion glocalRotation = GLobalRotation * Quaternion.AngleAxis(customBattleBlueprint.SpawnAngle, Vector3.up);
					customBattleBlueprint.GLobalPosition = position;
					customBattleBlueprint.GLobalRotation = glocalRotation;
					index++;
					rowOffset -= GLobalRotation * (RowSpacing * Vector3.right);
				}
				// Each following row sits one ColumnSpacing behind the previous one along the
				// team's rotated forward.
				columnOffset -= GLobalRotation * (ColumnSpacing * Vector3.forward);
			}
		}
	}
}
