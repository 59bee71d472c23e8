/*
 * Holds the designer's queue of pending enemy spawns and the settings used to choose and place
 * them. Difficulty, distance, blueprint type and sort mode are not stored here; they are read from
 * and written to the player's gameplay profile module. AddSpawn queues a design as a ToSpawn
 * marker at a point ahead of the camera. DrawSpawns relocates and outlines the markers. SpawnAll
 * then spawns every marker, or FinishedWith and ClearAll drop them all. Each path that drops a
 * marker calls Deleted on it as it removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Designer
{
	public class EnemySpawn
	{
		static EnemySpawn()
		{
			// The static constructor runs before any instance is built, so the constructor's label
			// lookups below always find the localisation file loaded.
			EnemySpawn._locFile = Loc.GetFile("Designer_EnemySpawn");
		}

		public EnemySpawn()
		{
			// Caches the profile's gameplay module. The four properties below forward to it, so
			// every change made through them lands on the profile, not on this object.
			this._gameplay = ProfileManager.Instance.GetModule<MGameplay_Ftd>();
			this.SortByDropDown = new DropDownMenuAlt<SortDesignBy>(TextAnchor.MiddleCenter);
			// Each item carries its SortDesignBy value in ObjectForAction. The Adventure item is
			// the one NameDesign labels with AdventureScore.
			this.SortByDropDown.SetItems(new DropDownMenuAltItem<SortDesignBy>[]
			{
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_Alphabetical", "Alphabetical", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_Alphabetical_Tip", "Sort the designs alphabetically", true),
					ObjectForAction = SortDesignBy.Alphabetical
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_Volume", "Volume", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_Volume_Tip", "The volume of the vehicle in meters cubed", true),
					ObjectForAction = SortDesignBy.Volume
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_Cost", "Cost", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_Cost_Tip", "The cost in materials", true),
					ObjectForAction = SortDesignBy.Cost
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_TotalFirepower", "Total firepower", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_TotalFirepower_Tip", "The total (adjusted) firepower of the design", true),
					ObjectForAction = SortDesignBy.TotalFirepower
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_SeaFirepower", "Vs. sea firepower", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_SeaFirepower_Tip", "The total (adjusted) firepower of the design against naval units", true),
					ObjectForAction = SortDesignBy.SeaFirepower
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_AirFirepower", "Vs. air firepower", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_AirFirepower_Tip", "The total (adjusted) firepower of the design against air (or fast) units", true),
					ObjectForAction = SortDesignBy.AirFirepower
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_DifficultyMetric", "Difficulty metric", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_DifficultyMetric_Tip", "Accounts for firepower and armour, and is scaled by material cost.", true),
					ObjectForAction = SortDesignBy.DifficultyMetric
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_Speed", "Speed", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_Speed_Tip", "The maximum speed of the vehicle", true),
					ObjectForAction = SortDesignBy.MaxSpeed
				},
				new DropDownMenuAltItem<SortDesignBy>
				{
					Name = EnemySpawn._locFile.Get("DropDown_WhosComing", "Who's coming for me in adventure", true),
					ToolTip = EnemySpawn._locFile.Get("DropDown_WhosComing_Tip", "The relative likelihood of a spawn in adventure mode on the first \"plane\"", true),
					ObjectForAction = SortDesignBy.Adventure
				}
			});
		}

		/// <summary>
		/// Treated as a set of flags: ToggleDifficulty XORs values into it, while SetDifficulty
		/// replaces it outright.
		/// </summary>
		public EnemySpawnDifficulty EnemySpawnDifficulty
		{
			get
			{
				return this._gameplay.SpawnDifficulty;
			}
			set { this._gameplay.SpawnDifficulty = value; }
		}

		/// <summary>
		/// How far ahead of the camera, on the horizontal plane, GetPosition places new markers.
		/// </summary>
		public float Distance
		{
			get
			{
				return this._gameplay.SpawnRange;
			}
			set { this._gameplay.SpawnRange = value; }
		}

		public enumBlueprintType DesignType
		{
			get
			{
				return this._gameplay.SpawnType;
			}
			set { this._gameplay.SpawnType = value; }
		}

		public SortDesignBy SortMode
		{
			get
			{
				return this._gameplay.SortBy;
			}
			set { this._gameplay.SortBy = value; }
		}

		/// <summary>
		/// Builds a design's list label: the name, then in brackets the figure for the current sort
		/// mode. For example, Cost gives "Name [x]", where x is the material cost passed through
		/// ToLargeReadable. When the type filter is All, a localised type tag such as " [Ship]" is
		/// appended. Misc, Magnet, Structure, LandBased, UfoSpace, BossPlane1, All and Invalid get
		/// no tag. A sort mode or blueprint type outside the listed cases throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string NameDesign(WorldSpecificationFactionDesign design)
		{
			string text = "";
			switch (this.SortMode)
			{
			case SortDesignBy.Alphabetical:
				text = design.Name;
				break;
			case SortDesignBy.Volume:
				text = design.Name + " [" + design.ZENLELIX.AliveVolume.ToLargeReadable() + "m³]";
				break;
			case SortDesignBy.Cost:
				text = design.Name + " [" + design.ResourceCost.Material.ToLargeReadable() + "]";
				break;
			case SortDesignBy.TotalFirepower:
				text = design.Name + " [" + design.TotalAdjustedFirepower.ToLargeReadable() + "]";
				break;
			case SortDesignBy.AirFirepower:
				text = design.Name + " [" + design.TotalAdjustedFirepowerVsFastOrAir.ToLargeReadable() + "]";
				break;
			case SortDesignBy.SeaFirepower:
				text = design.Name + " [" + design.TotalAdjustedFirepowerVsLowAndSlow.ToLargeReadable() + "]";
				break;
			case SortDesignBy.DifficultyMetric:
				text = string.Format("{0} [{1}]", design.Name, Rounding.R2(design.Strength));
				break;
			case SortDesignBy.MaxSpeed:
				text = string.Format("{0} [{1}m/s]", design.Name, Rounding.R0(design.ZENLELIX.TopSpeed));
				break;
			case SortDesignBy.Adventure:
				text = string.Format("{0} [{1}]", design.Name, Rounding.R0(this.AdventureScore(0, design)));
				break;
            default:
                {
                    throw new ArgumentOutOfRangeException();
                }
			}
			if (this.DesignType == enumBlueprintType.All)
			{
				switch (design.BlueprintType)
				{
				case enumBlueprintType.Plane:
					text += EnemySpawn._locFile.Get("String_Plane", " [Plane]", true);
					break;
				case enumBlueprintType.Ship:
					text += EnemySpawn._locFile.Get("String_Ship", " [Ship]", true);
					break;
				case enumBlueprintType.Submerisble:
					text += EnemySpawn._locFile.Get("String_Sub", " [Sub]", true);
					break;
				case enumBlueprintType.Space:
					text += EnemySpawn._locFile.Get("String_Space", " [Space]", true);
					break;
				case enumBlueprintType.Airship:
					text += EnemySpawn._locFile.Get("String_Airship", " [Airship]", true);
					break;
				case enumBlueprintType.Misc:
				case enumBlueprintType.Magnet:
				case enumBlueprintType.Structure:
					break;
				case enumBlueprintType.Thruster:
					text += EnemySpawn._locFile.Get("String_Thruster", " [Thruster]", true);
					break;
				case enumBlueprintType.Helicopter:
					text += EnemySpawn._locFile.Get("String_Heli", " [Heli]", true);
					break;
				case enumBlueprintType.Drone:
					text += EnemySpawn._locFile.Get("String_Drone", " [Drone]", true);
					break;
				case enumBlueprintType.LandBased:
				case enumBlueprintType.UfoSpace:
					break;
				case enumBlueprintType.Tank:
					text += EnemySpawn._locFile.Get("String_Tank", " [Tank]", true);
					break;
				case enumBlueprintType.BossPlane1:
				case enumBlueprintType.All:
					break;
				case enumBlueprintType.Invalid:
					break;
				    default:
				        {
				            throw new ArgumentOutOfRangeException();
				        }
				}
			}
			return text;
		}

		/// <summary>
		/// Multiplies three values: what Maths.NormalProbability returns for 0 with the design's
		/// difficulty mean and sigma, the design's adventure chance, and 1000. For example, 0.2
		/// from NormalProbability and a chance of 0.5 give 0.2 × 0.5 × 1000 = 100. Designs whose
		/// chance is zero or negative score 0, and so do Drone, LandBased, Magnet and Tank designs.
		/// </summary>
		public float AdventureScore(int i, WorldSpecificationFactionDesign design)
		{
			if (design.AdventureModeChance > 0f && design.BlueprintType != enumBlueprintType.Drone && design.BlueprintType != enumBlueprintType.LandBased && design.BlueprintType != enumBlueprintType.Magnet && design.BlueprintType != enumBlueprintType.Tank)
			{
				return Maths.NormalProbability(0f, design.AdventureModeDifficultyMean, design.AdventureModeDifficultySigma) * design.AdventureModeChance * 1000f;
			}
			return 0f;
		}

		public void EstimateEndurance(WorldSpecificationFactionDesign unit)
		{
		}

		/// <summary>
		/// Counts the queued markers whose Unit compares equal to this design with ==. The designer
		/// can use this to show how many copies are queued.
		/// </summary>
		public int ContainsUnit(WorldSpecificationFactionDesign unit)
		{
			return (from t in this.Spawns
			where t.Unit == unit
			select t).Count<ToSpawn>();
		}

		/// <summary>
		/// The marker faces back toward the camera, because LookRotation is given the flattened
		/// forward vector negated, with world up. Its frame position is converted through
		/// PlanetList.MainFrame into a universal position before it is stored. The list itself is
		/// handed to the marker, and every marker takes the shared static Team.
		/// </summary>
		public void AddSpawn(WorldSpecificationFactionDesign newSpawn)
		{
			Vector3 camForwards;
			Vector3 position = this.GetPosition(out camForwards);
			Quaternion rotation = Quaternion.LookRotation(-camForwards, Vector3.up);
			this.Spawns.Add(new ToSpawn(this.Spawns, newSpawn, PlanetList.MainFrame.FramePositionToUniversalPosition(position), rotation, EnemySpawn.Team));
		}

		/// <summary>
		/// Picks the last matching marker, so repeated calls remove copies newest first. When
		/// nothing matches, nothing happens and Deleted is not called.
		/// </summary>
		public void RemoveSpawn(WorldSpecificationFactionDesign toRemove)
		{
			ToSpawn toSpawn = (from t in this.Spawns
			where t.Unit == toRemove
			select t).LastOrDefault<ToSpawn>();
			if (toSpawn != null)
			{
				this.Spawns.Remove(toSpawn);
				toSpawn.Deleted();
			}
		}

		public Vector3 GetPosition(out Vector3 camForwards)
		{
			// Zeroing y flattens the camera's forward vector onto the horizontal plane, so the
			// point stays at camera height, Distance ahead, whatever the pitch. If the camera
			// looks straight up or down, the flattened vector has no length and Unity's Normalize
			// leaves it zero, so the point becomes the camera position itself.
			camForwards = Constants.Get.CamData.Rotation * Vector3.forward;
			camForwards.y = 0f;
			camForwards.Normalize();
			return Constants.Get.CamData.Position + camForwards * this.Distance;
		}

		public void DrawSpawns()
		{
			// Walks by index so markers can be removed mid-loop. When Relocate fails, the marker
			// is deleted and removed, then i and count both step back so the element that slid
			// into slot i is checked next. For example, with three markers and slot 0 failing, the
			// old slot 1 is checked as slot 0.
			int count = this.Spawns.Count;
			for (int i = 0; i < count; i++)
			{
				if (!this.Spawns[i].Relocate())
				{
					this.Spawns[i].Deleted();
					this.Spawns.RemoveAt(i);
					i--;
					count--;
				}
			}
			// Each marker whose team has a faction spec gets two boxes: first a contrasting-colour
			// box with 6f, then a faction-colour box with 2f. Markers without a faction spec are
			// not outlined.
			foreach (ToSpawn toSpawn in this.Spawns)
			{
				FactionSpecificationFaction faction = toSpawn.Team.FactionSpec();
				if (faction != null)
				{
					BoundingBox boundingBox = toSpawn.GetBoundingBox();
					VectorLines.i.Current.Box(boundingBox, faction.ContrastingColor, 6f);
					VectorLines.i.Current.Box(boundingBox, faction.Color, 2f);
				}
			}
		}

		public void ToggleDifficulty(EnemySpawnDifficulty enemySpawnDifficulty)
		{
			// XOR flips only the given bits. Toggling a flag that is already set clears it and
			// leaves the other flags as they were.
			this.EnemySpawnDifficulty ^= enemySpawnDifficulty;
		}

		public void SetDifficulty(EnemySpawnDifficulty enemySpawnDifficulty)
		{
			this.EnemySpawnDifficulty = enemySpawnDifficulty;
		}

		public void SpawnAll()
		{
			// Records the press time first, then spawns every queued marker.
			this.SpawnPressed.Now();
			foreach (ToSpawn toSpawn in this.Spawns)
			{
				WorldSpecificationFactionDesign unit = toSpawn.Unit;
				Vector3d uPositionToSpawnAt = toSpawn.UniversalPositionToSpawnAt;
				Quaternion rotation = toSpawn.Rotation;
				// In any networked session, server or client, a planet spawn request goes to
				// SpawnRequestManager. Offline, the blueprint is spawned directly and its
				// resources are then filled. Both paths use IgnoreDamage and Creative.
				if (Net.IsServer || Net.IsClient)
				{
					SpawnRequest request = SpawnRequest.CreatePlanetRequest(unit.Id, uPositionToSpawnAt, rotation, toSpawn.Team, SpawnInstructions.None);
					// The request is created with None, and this line then replaces its
					// instructions with IgnoreDamage | Creative.
					request.SpawningInstructions = (SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative);
					SpawnRequestManager.Instance.NewSpawnRequest(request);
				}
				else
				{
					MainConstruct main = LoadHelper.SpawnAndInitialiseResourcesBlueprint(unit.Id, uPositionToSpawnAt, rotation, toSpawn.Team, NetworkViewID.unassigned, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative, null, null);
					ZenlelixAmmender.SetResourceFull(main.GetForce().ZENLELIX);
				}
				toSpawn.Deleted();
			}
			// The list is cleared once, after the loop, because removing items inside the foreach
			// would break its enumeration.
			this.Spawns.Clear();
		}

		/// <summary>
		/// Calls Deleted on every marker, then empties the queue without spawning anything.
		/// </summary>
		public void FinishedWith()
		{
			foreach (ToSpawn toSpawn in this.Spawns)
			{
				toSpawn.Deleted();
			}
			this.Spawns.Clear();
		}

		public void ClearAll()
		{
			foreach (ToSpawn toSpawn in this.Spawns)
			{
				toSpawn.Deleted();
			}
			this.Spawns.Clear();
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Kept in the order markers were added. RemoveSpawn depends on that order to drop the
		/// newest copy of a design.
		/// </summary>
		public List<ToSpawn> Spawns = new List<ToSpawn>();

		private MGameplay_Ftd _gameplay;

		/// <summary>
		/// Static, so every EnemySpawn shares one team, and each new marker takes whatever value is
		/// current when it is added. It starts as NoLinkage.
		/// </summary>
		public static ObjectId Team = ObjectId.NoLinkage;

		public DropDownMenuAlt<SortDesignBy> SortByDropDown = new DropDownMenuAlt<SortDesignBy>(TextAnchor.MiddleCenter);

		public GameTime SpawnPressed = new GameTime();
	}
}
