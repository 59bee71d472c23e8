/*
 * Models a power user that turns one resource into another and can also draw the consumed amount
 * from an outside source. ConsiderHeadroom sets how much power it asks for; ApplyChanges then
 * converts using the power it was given.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
	using System;
	using SeltaVel.Core.Help;

	public class ResourceConverterPowerUser : PowerUserAbstract
	{
		public enumResourceType        ResourceTypeProduced   { get; set; } = enumResourceType.energy;
		public enumResourceType        ResourceTypeConsumed   { get; set; } = enumResourceType.material;
		public float                   ProductionPowerEfficiency     { get; set; } = 1;
		public float                   ConsumptionCap         { get; set; } = float.PositiveInfinity;
		public float                   ProductionConsumptionEfficiency        { get; set; } = 1;
		public float                   MinimumPower           { get; set; }
		public float                   MaximumPowerUsage      { get; set; }
		public Action<float>           Take                   { get; set; } = null;

		public override void ConsiderHeadroom(IResourceStore store, float dt)
		{
			// A zero cap or a zero power budget means the converter is idle and requests nothing.
			if (ConsumptionCap == 0 || MaximumPowerUsage == 0)
			{
				PowerRequired = 0;
				return;}

			var left = store.GetResourceObject(ResourceTypeProduced);
			float producedHeadroom = left.HeadRoom;
			if (ResourceTypeConsumed != enumResourceType.power)
			{
				var right = store.GetResourceObject(ResourceTypeConsumed);
				var rightQty = right.fQuantity;
				producedHeadroom = Math.Min(producedHeadroom, rightQty * ProductionConsumptionEfficiency);
			}

			producedHeadroom = Math.Min(producedHeadroom, ConsumptionCap* ProductionConsumptionEfficiency);
			// Example: headroom 100 and 40 consumed available at efficiency 0.5 give 20
			// producible; with power efficiency 2 and dt 0.5 that needs 20/2/0.5 = 20 power, which
			// MaximumPowerUsage may then cap.
			var powerToProduceProducedHeadroom = producedHeadroom / ProductionPowerEfficiency / dt;

			PowerRequired = Math.Min(MaximumPowerUsage, powerToProduceProducedHeadroom);
		}

		public override void ApplyChanges(IResourceStore store, float dt)
		{
			PowerProvided = Clamping.Max(PowerProvided, MinimumPower);
			PowerProvided = Clamping.Min(PowerProvided, PowerRequired);
			if(PowerProvided > 0)
			{
				float producedToGive = PowerProvided * ProductionPowerEfficiency * dt;
				// Consumption is derived back from production: 10 produced at efficiency 0.5 takes
				// 20.
				float consumedToTake = producedToGive / ProductionConsumptionEfficiency;

				store.GetResourceObject(ResourceTypeProduced).Give(producedToGive);
				if (ResourceTypeConsumed != enumResourceType.power)
				{
					store.GetResourceObject(ResourceTypeConsumed).Take(consumedToTake);
				}

				// Take receives the same consumed amount, so a zone drain matches the store-side
				// consumption.
				Take?.Invoke(consumedToTake); // Possible extra gather from ResourceZone (should only work for resourceGathering
			}
		}

		// Make sure we are cleaned up so we don't take any resources if asked for one last apply changes before we are removed
		public override void CleanUp()
		{
			base.CleanUp();
			Take = null;
		}
	}
}
