/*
 * A positioned pile of salvage holding material and energy, owned by the team that created it. It
 * converts its universal position to the game frame, and its display text scales amounts for
 * non-owners by the enemy resource-drop setting.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets
{
	[Serializable]
	public class WorldResourceDump : ResourceStoreAbstract
	{
		public static ILocFile _locFile;

		static WorldResourceDump()
		{
			WorldResourceDump._locFile = Loc.GetFile("Resources_Stores_WorldResourceDump");
		}

		public override bool IsCommodityStore
		{
			get
			{
				return false;
			}
		}

		public ResourceLevel Material { get; set; }

		public ResourceLevel Energy { get; set; }

		/// <summary>
		/// The construction default is overwritten by the constructor argument.
		/// </summary>
		public ObjectId Id { get; set; } = new ObjectId(true);

		[JsonIgnore]
		public override IResourcePacket iMaterial
		{
			get
			{
				return this.Material;
			}
		}

		public override IResourcePacket iEnergy
		{
			get
			{
				return this.Energy;
			}
		}

		public Vector3d WorldPosition { get; private set; }

		/// <summary>
		/// Converted through the main frame on every access, so it tracks frame changes. It is
		/// excluded from JSON because WorldPosition is stored.
		/// </summary>
		[JsonIgnore]
		public Vector3 GamePosition
		{
			get
			{
				return PlanetList.MainFrame.UniversalPositionToFramePosition(this.WorldPosition);
			}
		}

		public WorldResourceDump(ObjectId originalOwnder, Vector3d worldPosition, ObjectId id) : base(originalOwnder)
		{
			// Both amounts start at zero and are unbounded.
			this.Material = new ResourceLevel
			{
				Type = enumResourceType.material,
				Quantity = 0.0,
				Maximum = float.PositiveInfinity
			};
			this.Energy = new ResourceLevel
			{
				Type = enumResourceType.energy,
				Quantity = 0.0,
				Maximum = float.PositiveInfinity
			};
			this.WorldPosition = worldPosition;
			this.Id = id;
		}

		public string ParseResourceLevelsForDisplay()
		{
			float dropFactor = 1f;
			// The owning team sees full amounts, and others see amounts scaled by the drop
			// setting. For example, a drop of 0.25 shows 400 material as 100, with "25%" in the
			// header.
			if (this.TeamId == GAME_STATE.MyTeam)
			{
				dropFactor = 1f;
			}
			else
			{
				dropFactor = InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop;
			}
			string text = GameConstants.ParseResourceLevelsForDisplay(this.Material.fQuantity * dropFactor, this.Energy.fQuantity * dropFactor);
			if (this.TeamId == GAME_STATE.MyTeam)
			{
				text = string.Format(WorldResourceDump._locFile.Get("String_FriendlySalvage", "Friendly salvage (you get 100%):\n\t{0}", true), text);
			}
			else
			{
				text = string.Format(WorldResourceDump._locFile.Get("String_EnemySalvage", "Enemy salvage (you get the {0}% displayed below):\n\t{1}", true), Rounding.R0(InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop * 100f), text);
			}
			return text;
		}

		/// <summary>
		/// Shows the raw amounts, without the drop factor.
		/// </summary>
		public override string ToString()
		{
			return GameConstants.ParseResourceLevelsForDisplay(this.Material.fQuantity, this.Energy.fQuantity);
		}
	}
}
