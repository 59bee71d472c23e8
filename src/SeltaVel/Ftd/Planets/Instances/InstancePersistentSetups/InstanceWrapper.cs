/*
 * Pairs an instance's specification with the player's persistence record to answer setup and
 * scoring questions. These cover total resource-point spend, remaining allowance, score factors,
 * whether the loadout is valid or changed, and which spawn point to use. Costs come from each
 * slot's cached InstanceForceUsageSpec.GetResourceCost, so the slots should already be synced with
 * the instance, as BuildFromInstanceSpecification does. The header accessors read through to the
 * specification's header.
 */
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstanceWrapper
	{
		public InstanceWrapper(InstanceSpecification spec, InstancePersistence info)
		{
			this.Instance = spec;
			this.Persistence = info;
		}

		public float ParTime
		{
			get
			{
				return this.Instance.Header.CommonSettings.ParTime;
			}
		}

		public string MissionName
		{
			get
			{
				return this.Instance.Header.Name.ToString();
			}
		}

		public string MissionSummary
		{
			get
			{
				return this.Instance.Header.Summary.ToString();
			}
		}

		public float ResourceAllowance
		{
			get
			{
				return this.Instance.Header.CommonSettings.ResourcePointAllowance;
			}
		}

		public ObjectId FactionId
		{
			get
			{
				return this.Instance.Header.MissionHeader.FactionId;
			}
		}

		public int MissionIndex
		{
			get
			{
				return this.Instance.Header.MissionHeader.MissionIndex;
			}
		}

		/// <summary>
		/// Sums resource-point costs only over slots whose mandate is not none. Slots set to usage
		/// none contribute zero through their empty packet.
		/// </summary>
		public float GetResourcePointCostOfForces()
		{
			float forcesCost = 0f;
			foreach (InstanceForceUsageSpec instanceForceUsageSpec in from t in this.Persistence.ForceUsageList
			where t.Mandate != enumForceMandate.none
			select t)
			{
				forcesCost += instanceForceUsageSpec.GetResourceCost(false).ConvertToResourcePointCost();
			}
			return forcesCost;
		}

		/// <summary>
		/// Adds the contained material of every slot not flagged ResourceIsSeparate.
		/// GetResourceCost(false) runs first so that ContainedMaterialCost is filled from the
		/// blueprint when not yet cached.
		/// </summary>
		public float GetResourcePointContainedInForces()
		{
			double containedMaterial = 0.0;
			foreach (InstanceForceUsageSpec instanceForceUsageSpec in this.Persistence.ForceUsageList)
			{
				if (!instanceForceUsageSpec.ControlLimitations.HasFlag(ControlLimitations.ResourceIsSeparate))
				{
					instanceForceUsageSpec.GetResourceCost(false);
					containedMaterial += instanceForceUsageSpec.ContainedMaterialCost;
				}
			}
			return (float)containedMaterial;
		}

		public float GetResourcePointCostOfBoughtResource()
		{
			return this.Persistence.PlayerSetup.ResourcesBought.ConvertToResourcePointCost();
		}

		/// <summary>
		/// Returns bought resources plus force costs. RemainingResourcePoints subtracts this from
		/// the allowance, and the result can go negative.
		/// </summary>
		public float GetTotalCost()
		{
			return this.GetResourcePointCostOfBoughtResource() + this.GetResourcePointCostOfForces();
		}

		public float RemainingResourcePoints()
		{
			float resourceAllowance = this.ResourceAllowance;
			float totalCost = this.GetTotalCost();
			return resourceAllowance - totalCost;
		}

		/// <summary>
		/// Campaign instances always score 1. Otherwise, costs up to the allowance are measured
		/// against the points (0, 2) and (allowance, 1), and costs above it against (allowance, 1)
		/// and (1.5 × allowance, 0), then the result is clamped to 0..2. A 1000 allowance puts the
		/// points at cost 0 → 2, 1000 → 1 and 1500 → 0. With no positive allowance, zero spend
		/// gives 1 and any spend gives 0.
		/// </summary>
		public float GetResourceScoreFactor()
		{
			if (!this.Instance.Header.IsAnyCampaign)
			{
				float resourceAllowance = this.ResourceAllowance;
				float totalCost = this.GetTotalCost();
				if (resourceAllowance > 0f)
				{
					float scoreFactor = 0f;
					if (totalCost > resourceAllowance)
					{
						scoreFactor = Interp.TwoPoints(new Vector2(resourceAllowance, 1f), new Vector2(resourceAllowance * 1.5f, 0f), totalCost);
					}
					else
					{
						scoreFactor = Interp.TwoPoints(new Vector2(0f, 2f), new Vector2(resourceAllowance, 1f), totalCost);
					}
					return Mathf.Clamp(scoreFactor, 0f, 2f);
				}
				if (totalCost == 0f)
				{
					return 1f;
				}
				return 0f;
			}
			else
			{
				return 1f;
			}
		}

		/// <summary>
		/// Reads game time from the static InstanceSpecification.i, not from this wrapper's
		/// Instance.
		/// </summary>
		public float GetTimeScoreFactor()
		{
			return this.Instance.Header.CommonSettings.GetTimeScoreFactor(InstanceSpecification.i.Progression.GameTime);
		}

		/// <summary>
		/// For example, a resource factor of 1.5 and a time factor of 1 give a score of 150.
		/// </summary>
		public float GetScoreAfterFactoring()
		{
			return 100f * this.GetResourceScoreFactor() * this.GetTimeScoreFactor();
		}

		/// <summary>
		/// The 1.5 × allowance limit is the cost at which the over-budget line of
		/// GetResourceScoreFactor reaches its zero point.
		/// </summary>
		public bool IsTotalSpendOk()
		{
			return this.GetTotalCost() <= this.ResourceAllowance * 1.5f;
		}

		/// <summary>
		/// Only slots with mandate similar are checked: each must have a non-zero resource-point
		/// cost and a loaded type equal to the prescribed type. GetResourceCost(false) also fills
		/// AssignedType, so the type check must come after it.
		/// </summary>
		public bool IsLoadoutOk()
		{
			foreach (InstanceForceUsageSpec instanceForceUsageSpec in this.Persistence.ForceUsageList)
			{
				if (instanceForceUsageSpec.Mandate == enumForceMandate.similar)
				{
					if (instanceForceUsageSpec.GetResourceCost(false).ConvertToResourcePointCost() == 0f)
					{
						return false;
					}
					if (instanceForceUsageSpec.AssignedType != instanceForceUsageSpec.PrescribedType)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true when no slot has a changeable mandate, including an empty list. Otherwise
		/// it returns true if any slot, changeable or not, uses an own design or none.
		/// </summary>
		public bool HasPlayerModifiedLoadout()
		{
			bool result = false;
			bool anyChangeableSlot = false;
			foreach (InstanceForceUsageSpec instanceForceUsageSpec in this.Persistence.ForceUsageList)
			{
				if (instanceForceUsageSpec.Mandate != enumForceMandate.none)
				{
					anyChangeableSlot = true;
				}
				if (instanceForceUsageSpec.Usage == enumUseOption.own || instanceForceUsageSpec.Usage == enumUseOption.none)
				{
					result = true;
				}
			}
			if (!anyChangeableSlot)
			{
				return true;
			}
			return result;
		}

		/// <summary>
		/// True when at least one slot's mandate is not none; false for an empty list.
		/// </summary>
		public bool IsLoadModifiable()
		{
			bool result = false;
			foreach (InstanceForceUsageSpec instanceForceUsageSpec in this.Persistence.ForceUsageList)
			{
				if (instanceForceUsageSpec.Mandate != enumForceMandate.none)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps the saved spawn point unless it no longer exists or is tied to a force slot that
		/// is missing or set to none. In that case it picks the first spawn point in list order
		/// that is either not force-referenced or tied to a slot in use. If none qualifies, the old
		/// selection stays.
		/// </summary>
		public void CheckSpawnPoint()
		{
			bool needsNewSpawnPoint = false;
			InstanceFaction faction = this.Instance.Factions.GetFaction(this.Instance.GetFirstActivePlayerFactionId(true));
			InstanceSpawnPoint spawnPoint = faction.Players.GetSpawnPoint(this.Persistence.PlayerSetup.SpawnPointSelection, false);
			if (spawnPoint == null)
			{
				needsNewSpawnPoint = true;
			}
			else if (spawnPoint.ReferenceFrame == SpawnPointReference.Force)
			{
				InstanceForceUsageSpec force = this.Persistence.ForceUsageList.FirstOrDefault((InstanceForceUsageSpec t) => t.ForceId == spawnPoint.ForceId);
				if (force == null || force.Usage == enumUseOption.none)
				{
					needsNewSpawnPoint = true;
				}
			}
			if (needsNewSpawnPoint)
			{
				foreach (InstanceSpawnPoint spawn in faction.Players.SpawnPoints)
				{
					if (spawn.ReferenceFrame == SpawnPointReference.Force)
					{
						InstanceForceUsageSpec instanceForceUsageSpec = this.Persistence.ForceUsageList.FirstOrDefault((InstanceForceUsageSpec t) => t.ForceId == spawn.ForceId);
						if (instanceForceUsageSpec != null && instanceForceUsageSpec.Usage != enumUseOption.none)
						{
							this.Persistence.PlayerSetup.SpawnPointSelection = spawn.Id;
							break;
						}
					}
					else
					{
						this.Persistence.PlayerSetup.SpawnPointSelection = spawn.Id;
						break;
					}
				}
			}
		}

		public InstanceSpecification Instance { get; private set; }

		public InstancePersistence Persistence { get; private set; }
	}
}
