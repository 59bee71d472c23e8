/*
 * Rebuilds a force's special-info totals from its blueprint. It visits every block in the Ok
 * state, in the blueprint and in every nested one, adds that component's volume to AliveVolume,
 * and passes the block id to ZenlelixRepair.UpdateZenlelixWithRepairs.
 */
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;

namespace SeltaVel.Ftd.Game.OutOfPlayRepairs
{
	public static class ForceRetrofitRepairer
	{
		static ForceRetrofitRepairer()
		{
			ForceRetrofitRepairer._itemTypes = Configured.i.Get<ModificationComponentContainerItem>();
		}

		public static void RepairRetrofitBlocks(Force repairee)
		{
			Blueprint blueprint = repairee.Source.GetBlueprint();
			ForceRetrofitRepairer.RepairRetrofitBlocks(blueprint, repairee);
			// Ratio of alive blocks to total blocks, set only after the recursive walk; for
			// example, 30 alive of 40 gives 0.75.
			repairee.ZENLELIX.StateOfRepair = (float)blueprint.CalculateAliveBlockCount() / (float)blueprint.CalculateTotalBlockCount();
		}

		private static void RepairRetrofitBlocks(Blueprint BP, Force repairee)
		{
			for (int i = 0; i < BP.BlockIds.Length; i++)
			{
				if (BP.BlockState[i] == DeadState.Ok)
				{
					int blockId = BP.BlockIds[i];
					repairee.ZENLELIX.AliveVolume += ForceRetrofitRepairer._itemTypes.Components[blockId].SizeInfo.Volume;
					ZenlelixRepair.UpdateZenlelixWithRepairs(repairee.ZENLELIX, blockId);
				}
			}
			foreach (Blueprint de in BP.SCs)
			{
				ForceRetrofitRepairer.RepairRetrofitBlocks(de, repairee);
			}
		}

		private static ModificationComponentContainerItem _itemTypes;
	}
}
