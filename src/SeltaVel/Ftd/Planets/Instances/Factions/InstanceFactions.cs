/*
 * Holds the per-faction instance state together with the relations between factions, and is the
 * entry point for cross-faction lookups of factions, fleets, forces and resource stores.
 * PostLoadInitiate and SetUpDefaultFactionInstances bring the list into line with a
 * FactionSpecifications set. AssignCampaignTerritory rebuilds each faction's territory from the
 * board sections of the global world. A resource store with infinite resources, never serialised,
 * serves as the fallback when no faction store applies.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Planets;

namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	[Serializable]
	public class InstanceFactions
	{
		public List<InstanceFaction> Factions { get; set; }

		public FactionRelations Relationships { get; set; }

		[JsonIgnore]
		public TeamResourceStore NullTeamResourceStore { get; set; }

		[JsonIgnore]
		public int FactionCount => this.Factions.Count;

		/// <summary>
		/// Reusable buffer for AllForces. It is rebuilt on every call, so a view returned earlier
		/// changes when AllForces or GetForce runs again.
		/// </summary>
		private List<WorldStateForce> _allForces = new List<WorldStateForce>();

		public InstanceFactions()
		{
			this.Factions = new List<InstanceFaction>();
			Relationships = new FactionRelations(new List<ObjectId>());
			this.NullTeamResourceStore = new TeamResourceStore(new ObjectId(false));
			this.NullTeamResourceStore.SetResourcesInfinite();
		}

		/// <summary>
		/// Copies the relations and each faction. The infinite fallback store and the force buffer
		/// are not copied; the new object builds its own through the constructor.
		/// </summary>
		public InstanceFactions DeepCopy()
		{
			InstanceFactions instanceFactions = new InstanceFactions();
			instanceFactions.Relationships = this.Relationships.DeepCopy();
			foreach (InstanceFaction faction in this.Factions)
			{
				instanceFactions.Factions.Add(faction.DeepCopy());
			}
			return instanceFactions;
		}

		public InstanceFaction AddFactionState(ObjectId factionId)
		{
			InstanceFaction fs = new InstanceFaction();
			this.Factions.Add(fs);
			fs.InsertIntoWorldSpecification(factionId);
			return fs;
		}

		/// <summary>
		/// Removes the first faction with this id. It throws ApplicationException instead of
		/// ignoring an id that is not present.
		/// </summary>
		public void RemoveFactionState(ObjectId factionId)
		{
			InstanceFaction instanceFaction = this.Factions.FirstOrDefault(f => f.Id == factionId);
			if (instanceFaction != null)
			{
				this.Factions.Remove(instanceFaction);
			}
			else
			{
				throw new ApplicationException( string.Format( "Faction state for faction Id {0} does not exist- so cannot be removed.", ( object )factionId.ToString() ) );
			}
		}

		/// <summary>
		/// A null id gives null. Otherwise it scans the list in order and returns the first faction
		/// with an equal Id.
		/// </summary>
		public InstanceFaction GetFaction(ObjectId o)
		{
			if (o == null)
			{
				return null;
			}
			for (int i = 0; i < this.Factions.Count; i++)
			{
				if (this.Factions[i].Id == o)
				{
					return this.Factions[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Relations are initialised first. Each faction whose own PostLoadInitiate returns false
		/// is then dropped. Afterwards, if fewer factions remain than the specification lists,
		/// every specified faction without a state gets a new one. For example, 3 specs with 2
		/// surviving states add the one missing state. The fill pass runs only when the count is
		/// lower.
		/// </summary>
		public void PostLoadInitiate(FactionSpecifications factions, PostLoadInitiateType loadedState)
		{
			Relationships.PostLoadInitiate(factions);
			int i = 0;
			int listCount = this.FactionCount;
			for (i = 0; i < listCount; i++)
			{
				if (!this.Factions[i].PostLoadInitiate(factions, loadedState))
				{
					// Stepping i and listCount back after RemoveAt keeps the next element from being
					// skipped and the loop within the list.
					this.Factions.RemoveAt(i);
					i--;
					listCount--;
				}
			}
			if (this.FactionCount < factions.FactionCount)
			{
				using (List<FactionSpecificationFaction>.Enumerator enumerator = factions.Factions.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FactionSpecificationFaction faction = enumerator.Current;
						if (this.Factions.FirstOrDefault(f => f.Id == faction.Id) == null)
						{
							this.AddFactionState(faction.Id);
						}
					}
				}
			}
		}

		/// <summary>
		/// Territory is reset for every faction before the board is scanned. A section whose
		/// current and historic owners are equal counts as held territory; otherwise it is new
		/// territory for the current owner and lost territory for the historic one. Owners that are
		/// not AppearsValid are skipped. Border measuring and the peak-size update run for all
		/// factions in one pass, and merged zones are handled only in a second pass, after every
		/// faction's borders are measured.
		/// </summary>
		public void AssignCampaignTerritory()
		{
			this.Factions.ForEach(delegate(InstanceFaction t)
			{
				t.Control.TerritorialAssets.Reset();
			});
			for (int i = 0; i < WorldSpecification.i.BoardLayout.EastWestBoardSectionCount; i++)
			{
				for (int j = 0; j < WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount; j++)
				{
					MapBoardSection boardSection = StaticWorld.GetBoardSection(i, j);
					ObjectId factionOwnedBy = boardSection.FactionOwnedBy;
					ObjectId factionHistoricallyOwnedBy = boardSection.FactionHistoricallyOwnedBy;
					if (factionOwnedBy == factionHistoricallyOwnedBy)
					{
						if (factionOwnedBy.AppearsValid)	this.GetFaction(factionOwnedBy).Control.TerritorialAssets.AddTerritory(boardSection);
					}
					else if (factionOwnedBy != factionHistoricallyOwnedBy)
					{
						if (factionOwnedBy.AppearsValid) this.GetFaction(factionOwnedBy).Control.TerritorialAssets.AddNewTerritory(boardSection);
						if (factionHistoricallyOwnedBy.AppearsValid) this.GetFaction(factionHistoricallyOwnedBy).Control.TerritorialAssets.AddLostTerritory(boardSection);
					}
				}
			}
			this.Factions.ForEach(delegate(InstanceFaction t)
			{
				t.Control.TerritorialAssets.MeasureBoarders();
				// The peak only ever rises. For example, a peak of 12 with a current size of 9
				// stays at 12.
				t.PeakTerritorySize = UnityEngine.Mathf.Max(t.PeakTerritorySize, t.Control.TerritorialAssets.TerritorySize());
			});
			this.Factions.ForEach(delegate(InstanceFaction t)
			{
				t.Control.TerritorialAssets.ManageMergedZones();
			});
		}

		/// <summary>
		/// Discards all existing faction states and builds one per specified faction, then rebuilds
		/// relations from the specification's ids in the same order.
		/// </summary>
		public void SetUpDefaultFactionInstances(FactionSpecifications factions)
		{
			this.Factions.Clear();
			foreach (FactionSpecificationFaction factionSpecificationFaction in factions.Factions)
			{
				AddFactionState(factionSpecificationFaction.Id);
			}
			Relationships = new FactionRelations(factions.Factions.Select(t => t.Id).ToList<ObjectId>());
		}

		public IReadOnlyList<WorldStateForce> AllForces()
		{
			this._allForces.Clear();
			foreach (InstanceFaction faction in this.Factions)
			{
				foreach (WorldStateFleet fleet in faction.Fleets.Fleets)
				{
					foreach (WorldStateForce force in fleet.Forces)
						_allForces.Add(force);
				}
			}
			return this._allForces.AsReadOnly();
		}

		/// <summary>
		/// Builds a new list on each call, so callers may keep or change it without affecting later
		/// calls.
		/// </summary>
		public List<WorldStateFleet> AllFleets()
		{
			List<WorldStateFleet> all_fleets = new List<WorldStateFleet>();
			foreach (InstanceFaction faction in Factions)
			{
				foreach (WorldStateFleet fleet in faction.Fleets.Fleets)
				{
					all_fleets.Add(fleet);
				}
			}
			return all_fleets;
		}

		/// <summary>
		/// Yields lazily, so adding or removing factions or fleets while a caller is still
		/// iterating makes the List enumerator throw.
		/// </summary>
		public IEnumerable<WorldStateFleet> AllFleetsEnumerable()
		{
			foreach (InstanceFaction Fac in this.Factions)
			{
				foreach (WorldStateFleet F in Fac.Fleets.Fleets)
				{
					yield return F;
				}
			}
			yield break;
		}

		/// <summary>
		/// Always returns the infinite fallback store in the world editor. Otherwise it returns the
		/// faction's own store, or the fallback when the id matches no faction.
		/// </summary>
		public TeamResourceStore GetFactionResourceStore(ObjectId team)
		{
			if (GAME_STATE.GetGameType() == enumGameType.worldeditor)
				return NullTeamResourceStore;
			InstanceFaction fs = GetFaction(team);
			if (fs != null)
				return fs.ResourceStore;
			return NullTeamResourceStore;
		}

		/// <summary>
		/// Finds the owning faction through the FactionId part of the id, then asks that faction's
		/// fleets for the fleet. It returns null when the faction is unknown.
		/// </summary>
		public WorldStateFleet GetFleet(FactionObjectId id)
		{
			InstanceFaction factionStateForFaction = this.GetFaction(id.FactionId);
			if (factionStateForFaction == null)
			{
				return null;
			}
			return factionStateForFaction.Fleets.GetFleet(id);
		}

		/// <summary>
		/// Refills the shared force buffer on every call and returns the first force with a
		/// matching Id, or null.
		/// </summary>
		public WorldStateForce GetForce(ObjectId id)
		{
			return this.AllForces().FirstOrDefault(f =>  f.Id == id);
		}

		public void RunAndNormaliseDiplomacy()
		{
		}

		/// <summary>
		/// Delegates to each faction in turn.
		/// </summary>
		public void RemoveAllPersonalDataWhenSavingPlanet()
		{
			foreach (InstanceFaction instanceFaction in this.Factions)
			{
				instanceFaction.RemoveAllPersonalDataWhenSavingPlanet();
			}
		}
	}
}
