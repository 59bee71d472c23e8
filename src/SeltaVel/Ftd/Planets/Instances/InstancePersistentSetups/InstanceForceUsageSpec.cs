/*
 * Records which design the player uses for one force slot of an instance: the prescribed default
 * design, an own blueprint file, or nothing. The SetUsage methods switch the choice and clear or
 * replace the cached cost. GetResourceCost, GetHasHeartstone and GetBlueprintFile then load the
 * chosen blueprint lazily and cache its cost, heartstone flag and constructable type. The
 * JsonIgnore mandate, default design, prescribed type and description are not saved;
 * InstancePersistence.BuildFromInstanceSpecification refills them from the world force.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstanceForceUsageSpec
	{
		public static ILocFile _locFile;

		static InstanceForceUsageSpec()
		{
			InstanceForceUsageSpec._locFile = Loc.GetFile("Persistence_ForceUsageSpec");
		}

		[JsonIgnore]
		public enumForceMandate Mandate { get; set; }

		[JsonIgnore]
		public FactionObjectId DefaultDesignId { get; set; }

		public ObjectId ForceId { get; set; } = ObjectId.NoLinkage;

		public string FilePath { get; set; } = "";

		[JsonIgnore]
		public string NameForSelection
		{
			get
			{
				// Prefixes the name with a bold italic tag for the usage. For example, Usage own
				// and Name "Frigate" give "<b><i>[Own]</i></b>Frigate" with the fallback text. Any
				// usage other than prescribed or own shows the None tag.
				return string.Format("<b><i>[{1}]</i></b>{0}", this.Name, (this.Usage == enumUseOption.prescribed) ? InstanceForceUsageSpec._locFile.Get("String_Default", "Default", true) : ((this.Usage == enumUseOption.own) ? InstanceForceUsageSpec._locFile.Get("String_Own", "Own", true) : InstanceForceUsageSpec._locFile.Get("String_None", "None", true)));
			}
		}

		public string Name { get; set; } = "";

		public enumUseOption Usage { get; set; } = enumUseOption.prescribed;

		public enumConstructableTypes AssignedType { get; set; } = enumConstructableTypes.unknown;

		public double ContainedMaterialCost { get; set; } = 0.0;

		public ControlLimitations ControlLimitations = ControlLimitations.None;

		[JsonIgnore]
		public ResourcePacket ResourceCost { get; set; } = null;

		[JsonIgnore]
		public enumConstructableTypes PrescribedType { get; set; } = enumConstructableTypes.vehicle;

		[JsonIgnore]
		public string Description { get; set; } = "";

		[JsonIgnore]
		public YesNo HasHeartstone { get; set; } = YesNo.NotSet;

		/// <summary>
		/// Takes cost, heartstone flag and type straight from the given blueprint and keeps no file
		/// path. A later GetResourceCost(true) therefore finds no file and resets the cost to an
		/// empty packet. Like the design overload, this one does not check the mandate.
		/// </summary>
		public void SetUsage_Own(Blueprint BP)
		{
			this.Usage = enumUseOption.own;
			this.FilePath = "";
			this.Name = BP.blueprintName;
			this.GatherFromBlueprint(BP);
			this.ContainedMaterialCost = 0.0;
		}

		/// <summary>
		/// Points the slot at a faction design's file and clears the cached cost, so the cost is
		/// reloaded from that file on demand. The heartstone flag comes from the design directly.
		/// </summary>
		public void SetUsage_Own(FactionObjectId designId)
		{
			WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(designId);
			this.Usage = enumUseOption.own;
			this.FilePath = designOfFaction.GetFullFilePath();
			this.Name = designOfFaction.Name;
			this.ResourceCost = null;
			this.ContainedMaterialCost = 0.0;
			this.HasHeartstone = ((designOfFaction.ZENLELIX.HeartStones > 0f) ? YesNo.Yes : YesNo.No);
		}

		/// <summary>
		/// Ignored when the mandate is none. The heartstone flag is left NotSet, so
		/// GetHasHeartstone loads the file to find it.
		/// </summary>
		public void SetUsage_Own(string filename, string name)
		{
			if (this.Mandate != enumForceMandate.none)
			{
				this.Usage = enumUseOption.own;
				this.FilePath = filename;
				this.Name = name;
				this.ResourceCost = null;
				this.ContainedMaterialCost = 0.0;
				this.HasHeartstone = YesNo.NotSet;
			}
		}

		/// <summary>
		/// Marks the slot as own with no file chosen yet. GetBlueprintFile then returns null, so
		/// the slot's cost computes as an empty packet.
		/// </summary>
		public void SetUsage_Own()
		{
			if (this.Mandate != enumForceMandate.none)
			{
				this.Usage = enumUseOption.own;
				this.ResourceCost = null;
				this.ContainedMaterialCost = 0.0;
				this.HasHeartstone = YesNo.NotSet;
				this.FilePath = "";
				this.Name = InstanceForceUsageSpec._locFile.Get("String_NoneSelected", "None selected!", true);
			}
		}

		/// <summary>
		/// Carries over only an own choice, by file path and name. Cost and heartstone are left to
		/// be recomputed from that file.
		/// </summary>
		public void CopyFrom(InstanceForceUsageSpec bestUsage)
		{
			if (bestUsage.Usage == enumUseOption.own && this.Mandate != enumForceMandate.none)
			{
				this.Usage = enumUseOption.own;
				this.ResourceCost = null;
				this.ContainedMaterialCost = 0.0;
				this.HasHeartstone = YesNo.NotSet;
				this.FilePath = bestUsage.FilePath;
				this.Name = bestUsage.Name;
			}
		}

		/// <summary>
		/// Sets ResourceCost to an empty packet instead of null. GetResourceCost(false) then
		/// returns zero cost without loading anything, and GetHasHeartstone returns false while the
		/// flag stays NotSet.
		/// </summary>
		public void SetUsage_None()
		{
			if (this.Mandate != enumForceMandate.none)
			{
				this.ResourceCost = new ResourcePacket();
				this.ContainedMaterialCost = 0.0;
				this.Name = InstanceForceUsageSpec._locFile.Get("String_NotInUse", "Not in use", true);
				this.FilePath = "";
				this.Usage = enumUseOption.none;
				this.HasHeartstone = YesNo.NotSet;
			}
		}

		/// <summary>
		/// Applies regardless of mandate. When the default design is not found, the name shows a
		/// localised error and the heartstone flag stays unknown.
		/// </summary>
		public void SetUsage_Prescribed()
		{
			this.Usage = enumUseOption.prescribed;
			this.ResourceCost = null;
			this.ContainedMaterialCost = 0.0;
			this.FilePath = "";
			WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(this.DefaultDesignId);
			if (designOfFaction != null)
			{
				this.Name = designOfFaction.Name;
				this.HasHeartstone = ((designOfFaction.ZENLELIX.HeartStones > 0f) ? YesNo.Yes : YesNo.No);
				return;
			}
			this.Name = InstanceForceUsageSpec._locFile.Get("String_NotFindDefaultDesign", "Could not find default design", true);
			this.HasHeartstone = YesNo.NotSet;
		}

		/// <summary>
		/// Returns null for usage none, for a prescribed slot whose default design is not found,
		/// and for an own slot with an empty file path.
		/// </summary>
		public BlueprintFile GetBlueprintFile()
		{
			if (this.Usage == enumUseOption.prescribed)
			{
				WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(this.DefaultDesignId);
				if (designOfFaction != null)
				{
					return designOfFaction.GetBlueprintFile(true);
				}
			}
			else if (this.Usage == enumUseOption.own && !string.IsNullOrEmpty(this.FilePath))
			{
				return new BlueprintFile(new FilesystemFileSource(this.FilePath, false), true);
			}
			return null;
		}

		/// <summary>
		/// Recomputes only when nothing is cached or force is true. The fields are reset first, so
		/// a missing or non-existent file leaves an empty packet, no heartstone, unknown type and
		/// zero contained material.
		/// </summary>
		public ResourcePacket GetResourceCost(bool force)
		{
			if (this.ResourceCost == null || force)
			{
				this.ResourceCost = new ResourcePacket();
				this.HasHeartstone = YesNo.No;
				this.AssignedType = enumConstructableTypes.unknown;
				this.ContainedMaterialCost = 0.0;
				BlueprintFile blueprintFile = this.GetBlueprintFile();
				if (blueprintFile != null && blueprintFile.Exists)
				{
					Blueprint bp = blueprintFile.Load(true);
					this.ContainedMaterialCost = blueprintFile.ContainedMaterialCost;
					this.GatherFromBlueprint(bp);
				}
			}
			return this.ResourceCost;
		}

		/// <summary>
		/// The cost includes sub-constructs and drones via ValueQueryType.SubsAndDrones, and a
		/// heartstone count above zero gives Yes.
		/// </summary>
		private void GatherFromBlueprint(Blueprint blueprint)
		{
			this.ResourceCost = blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones);
			this.HasHeartstone = ((blueprint.ZENLELIX.HeartStones > 0f) ? YesNo.Yes : YesNo.No);
			this.AssignedType = blueprint.GetConstructableType();
		}

		/// <summary>
		/// Triggers a cost load only while the flag is NotSet. A slot with a cached packet but a
		/// NotSet flag, as after SetUsage_None, reports false.
		/// </summary>
		public bool GetHasHeartstone()
		{
			if (this.HasHeartstone == YesNo.NotSet)
			{
				this.GetResourceCost(false);
			}
			return this.HasHeartstone == YesNo.Yes;
		}
	}
}
