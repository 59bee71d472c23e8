/*
 * Keeps the player's saved state for one instance: its id and type, past results, purchased
 * resources and spawn choice, and one InstanceForceUsageSpec per force slot.
 * BuildFromInstanceSpecification reconciles the slot list with the forces of the first active
 * player faction. It adds new slots, refreshes the unsaved fields of existing ones and drops slots
 * whose force is gone. New tagged slots can inherit an own design from an earlier completed
 * mission, found by FindBestTag. CurrentProgress and Analysis exist at runtime only and are not
 * serialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Headers;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstancePersistence
	{
		public InstancePersistence(ObjectId id, InstanceType type)
		{
			this.ForceUsageList = new List<InstanceForceUsageSpec>();
			this.PlayerSetup = new InstancePlayerSetups();
			this.PriorPerformance = new InstancePriorPerformance();
			this.Header = new InstancePersistenceHeader(id, type);
		}

		public InstancePersistenceHeader Header { get; set; }

		public InstancePriorPerformance PriorPerformance { get; set; }

		[JsonIgnore]
		public InstanceCurrentProgress CurrentProgress = new InstanceCurrentProgress();

		public InstancePlayerSetups PlayerSetup { get; set; }

		[JsonIgnore]
		public InstanceRunTimeAnalysis Analysis = new InstanceRunTimeAnalysis();

		public List<InstanceForceUsageSpec> ForceUsageList { get; set; }

		/// <summary>
		/// Matches by ForceId and returns the first match. When no slot matches, spec is null and
		/// the result is false.
		/// </summary>
		public bool GetForceUsage(ObjectId forceId, out InstanceForceUsageSpec spec)
		{
			spec = this.ForceUsageList.FirstOrDefault((InstanceForceUsageSpec t) => t.ForceId == forceId);
			return spec != null;
		}

		public void BuildFromInstanceSpecification(InstanceSpecification spec)
		{
			if (spec == null)
			{
				return;
			}
			InstanceFaction firstActivePlayerFaction = spec.GetFirstActivePlayerFaction(true);
			foreach (WorldStateForce worldStateForce in firstActivePlayerFaction.AllForces())
			{
				// Existing slots keep their saved usage but have their JsonIgnore fields restored
				// from the world force. This must run before the slot's costs or names are used.
				InstanceForceUsageSpec instanceForceUsageSpec = this.ForceUsageList.FirstOrDefault((InstanceForceUsageSpec t) => t.ForceId == worldStateForce.Id);
				if (instanceForceUsageSpec != null)
				{
					instanceForceUsageSpec.Mandate = worldStateForce.Mandate;
					instanceForceUsageSpec.ControlLimitations = worldStateForce.ControlLimitation;
					instanceForceUsageSpec.Description = worldStateForce.Description;
					instanceForceUsageSpec.DefaultDesignId = worldStateForce.DesignId;
					instanceForceUsageSpec.PrescribedType = worldStateForce.ConstructableType;
					// The world force's name replaces the saved name only for fixed slots or
					// prescribed usage, so an own choice keeps its chosen name.
					if (instanceForceUsageSpec.Mandate == enumForceMandate.none || instanceForceUsageSpec.Usage == enumUseOption.prescribed)
					{
						instanceForceUsageSpec.Name = worldStateForce.Name;
					}
				}
				else
				{
					instanceForceUsageSpec = new InstanceForceUsageSpec();
					instanceForceUsageSpec.ForceId = worldStateForce.Id;
					instanceForceUsageSpec.Mandate = worldStateForce.Mandate;
					instanceForceUsageSpec.ControlLimitations = worldStateForce.ControlLimitation;
					instanceForceUsageSpec.Description = worldStateForce.Description;
					instanceForceUsageSpec.PrescribedType = worldStateForce.ConstructableType;
					// A new slot is named after its default design. DefaultDesignId stays unset if
					// the design cannot be found.
					WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(worldStateForce.DesignId);
					if (designOfFaction != null)
					{
						instanceForceUsageSpec.DefaultDesignId = worldStateForce.DesignId;
						instanceForceUsageSpec.Name = designOfFaction.Name;
					}
					this.ForceUsageList.Add(instanceForceUsageSpec);
					// Inheritance is tried only for newly added slots, so a slot already saved is
					// never overwritten by an earlier mission's choice.
					if (!string.IsNullOrEmpty(worldStateForce.Tag) && instanceForceUsageSpec.Mandate != enumForceMandate.none)
					{
						InstanceForceUsageSpec instanceForceUsageSpec2 = this.FindBestTag(spec.Header.MissionHeader.MissionIndex, worldStateForce.Tag, spec.Header.Type);
						if (instanceForceUsageSpec2 != null && instanceForceUsageSpec2.Usage == enumUseOption.own)
						{
							instanceForceUsageSpec.CopyFrom(instanceForceUsageSpec2);
						}
					}
				}
			}
			// Prunes slots whose ForceId no longer matches any of the faction's forces. AllForces
			// is re-enumerated for every slot.
			this.ForceUsageList = (from t in this.ForceUsageList
			where firstActivePlayerFaction.AllForces().FirstOrDefault((WorldStateForce tt) => tt.Id == t.ForceId) != null
			select t).ToList<InstanceForceUsageSpec>();
		}

		/// <summary>
		/// Scans instances of the given type with a lower mission index for any force, in any
		/// faction, whose tag matches case-insensitively. It keeps the slot spec from the
		/// highest-indexed completed instance that has a slot for that force. For example, our
		/// index 5 with matches in completed missions 2 and 4 returns mission 4's spec. On equal
		/// indexes the first one found wins, and the returned spec is the stored object itself.
		/// </summary>
		private InstanceForceUsageSpec FindBestTag(int ourMissionIndex, string tag, InstanceType type)
		{
			List<InstanceSpecification> instances = Planet.i.GetInstancesByType(type).Instances;
			// With this start value, a mission index of -100 or lower can never be chosen.
			int bestMissionIndex = -100;
			InstanceForceUsageSpec result = null;
			foreach (InstanceSpecification instanceSpecification in instances)
			{
				int missionIndex = instanceSpecification.Header.MissionHeader.MissionIndex;
				if (missionIndex < ourMissionIndex)
				{
					WorldStateForce matchingForce = instanceSpecification.Factions.Factions.SelectMany((InstanceFaction t) => t.AllForces()).FirstOrDefault((WorldStateForce t) => string.Equals(t.Tag, tag, StringComparison.InvariantCultureIgnoreCase));
					if (matchingForce != null && missionIndex > bestMissionIndex)
					{
						if (Planet.i.InstancePersistenceStorage.IsCompleted(instanceSpecification.Header.Id))
						{
							// The persistent info is fetched as InstanceType.Mission, whatever
							// type was passed in.
							InstancePersistence peristentInfo = Planet.i.InstancePersistenceStorage.GetPeristentInfo(instanceSpecification.Header.Id, InstanceType.Mission);
							InstanceForceUsageSpec instanceForceUsageSpec = peristentInfo.ForceUsageList.FirstOrDefault((InstanceForceUsageSpec t) => t.ForceId == matchingForce.Id);
							if (instanceForceUsageSpec != null)
							{
								result = instanceForceUsageSpec;
								bestMissionIndex = missionIndex;
							}
						}
					}
				}
			}
			return result;
		}
	}
}
