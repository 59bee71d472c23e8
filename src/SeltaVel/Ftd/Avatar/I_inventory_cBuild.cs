/*
 * Build as seen by the inventory: settable build mode, construct and colour index, setting a
 * block, construct or prefab to load, free paint, and BuildingWith.
 */
using SeltaVel.Core.Help;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Avatar.Build;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_inventory_cBuild
	{
		enumBuildMode buildMode { get; set; }

		AllConstruct C { get; set; }

		MainConstruct GetCC();

		AllConstruct GetC();

		int _colorIndex { get; set; }

		void SetBlockToPlace(InventoryItemBaseClass item);

		void SetLoadConstructable(SavedSubObject i);

		void SetLoadPrefab(SavedSubObject prefab);

		BuildingWith BuildingWith { get; }

		void BeginFreePaint();
	}
}
