/*
 * Bundles a faction's runtime parts, namely territorial assets, diplomacy and fleets, under one
 * faction id, passing itself to the parts that take an owner.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.FromTheDepths.Planets
{
	public class FactionRunTimeControl : IFactionAi
	{
		public ObjectId Id { get; set; }

		public FactionTerritorialAssets TerritorialAssets { get; set; }

		public FactionDiplomacyMaster Diplomacy { get; set; }

		public FactionFleetList FleetList { get; set; }

		public FactionRunTimeControl(ObjectId Id)
		{
			this.Id = Id;
			this.TerritorialAssets = new FactionTerritorialAssets(Id, this);
			this.Diplomacy = new FactionDiplomacyMaster(Id, this);
			this.FleetList = new FactionFleetList();
		}

		/// <summary>
		/// Only the Id is replaced. The sub-objects keep the id they were constructed with.
		/// </summary>
		public void PostLoadInitiate(ObjectId Id)
		{
			this.Id = Id;
		}

		/// <summary>
		/// Builds fresh sub-objects for the same id rather than copying the existing assets,
		/// diplomacy or fleets, so the fleet list of the copy starts empty.
		/// </summary>
		public FactionRunTimeControl DeepCopy()
		{
			return new FactionRunTimeControl(this.Id);
		}
	}
}
