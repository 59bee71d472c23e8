/*
 * Construct module that holds a list of drone constructs loaded for this construct; in the destroy
 * clean-up phase the list is emptied, trimmed and dropped.
 */
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Modding;

[ConstructModule(typeof(IDrones), typeof(IDronesRestricted))]
public class MainConstructDrone : MainConstructModule, IDrones, IDronesRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	public List<MainConstruct> MyJustLoadedDrones { get; private set; } = new List<MainConstruct>();

	public MainConstructDrone(MainConstruct C) : base(C)
	{
	}

	protected override void CleanUp(CleanUpPhase phase)
	{
		if (phase == CleanUpPhase.Destroy)
		{
			this.MyJustLoadedDrones.Clear();
			this.MyJustLoadedDrones.TrimExcess();
			this.MyJustLoadedDrones = null;
		}
	}
}
