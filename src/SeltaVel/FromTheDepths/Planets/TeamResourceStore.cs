/*
 * Holds a team's single commodity, material, as a ResourceLevel. It starts at 1000 with no maximum
 * and offers setters, scaling, copying and conversion to a packet.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using Newtonsoft.Json;

namespace SeltaVel.FromTheDepths.Planets
{
	[Serializable]
	public class TeamResourceStore : ResourceStoreAbstract
	{
		public override bool IsCommodityStore
		{
			get
			{
				return true;
			}
		}

		public ResourceLevel Material { get; set; }

		[JsonIgnore]
		public override IResourcePacket iMaterial
		{
			get
			{
				return this.Material;
			}
		}

		public TeamResourceStore(ObjectId factionId) : base(factionId)
		{
			// Maximum stays at ResourceLevel's default of infinity.
			this.Material = new ResourceLevel
			{
				Type = enumResourceType.material,
				Quantity = 1000.0
			};
		}

		/// <summary>
		/// Restores the team id after deserialisation.
		/// </summary>
		public void PostLoadInitiate(ObjectId factionId)
		{
			this.TeamId = factionId;
		}

		public void SetResourcesInfinite()
		{
			this.Material.Maximum = float.PositiveInfinity;
			this.Material.Quantity = double.PositiveInfinity;
		}

		public void SetResources(float f)
		{
			this.Material.Quantity = (double)f;
		}

		/// <summary>
		/// Scales the stored double in place. An infinite quantity stays infinite for any positive
		/// factor.
		/// </summary>
		public void MultiplyResources(float f)
		{
			ResourceLevel material = this.Material;
			material.Quantity *= (double)f;
		}

		public TeamResourceStore DeepCopy()
		{
			// The constructor first creates a default 1000 material, which the copied material
			// then replaces.
			return new TeamResourceStore(this.TeamId)
			{
				Material = this.Material.DeepCopy()
			};
		}

		public ResourcePacket GetAsResourcePacket()
		{
			// The amount is narrowed to float for the packet.
			return new ResourcePacket((float)this.Material.Quantity);
		}
	}
}
