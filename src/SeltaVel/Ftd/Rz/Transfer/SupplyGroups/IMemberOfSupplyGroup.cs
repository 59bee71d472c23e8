/*
 * A clusterable supply group member that exposes its ids, supply type, resource store, procurement
 * level per resource, force position, capacity, visibility, transmission rate and chain index, and
 * accepts reported material and energy changes as doubles.
 */
using SeltaVel.Core.Help.Clusterer;
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public interface IMemberOfSupplyGroup : IClusterable<IMemberOfSupplyGroup>
	{
		/// <summary>
		/// The only settable member; holds SpecialSupplyResultFlag bits.
		/// </summary>
		SpecialSupplyResultFlag SpecialSupplyResultFlag { get; set; }
		ObjectId Id { get; }
		SupplyType SupplyGroup { get; }
		IResourceStore GetResourceStore();
		bool Deleted { get; }
		ObjectId FactionId { get; }
		float GetProcurementLevel(enumResourceType type);
		Vector3 GetGamePositionOfForce();
		FactionObjectId FleetId { get; }
		float TotalStorageCapacity { get; }
		bool IsVisible { get; }
		float MaterialTransmissionPerSecond { get; }
		int SupplyChainIndex { get; }
		void ReportExchanges(double unitMaterialChange, double unitEnergyChange);
	}
}
