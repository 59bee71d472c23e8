using UnityEngine;

/// <summary>
/// Shared base for the parts of a fuel engine (cylinders, carburettors, injectors, superchargers,
/// radiators). Each part keeps a heat module that the cylinders drive, and interacting with a part
/// opens its engine's controller.
/// </summary>
public abstract class FuelEngineComponent : BlockComponent<FuelEngineNode, FuelEngineFeeler, FuelEngineConnectedTypeInfo>
{
	protected BlockModule_Hot Hot { get; private set; }

	public override void ItemSet()
	{
		base.ItemSet();
		Hot = new BlockModule_Hot(this);
	}

	public override void Secondary(Transform T)
	{
		if (Node != null && Node.GoverningBlock != null)
		{
			Node.GoverningBlock.Secondary(T);
		}
	}
}
