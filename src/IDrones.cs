/*
 * Full drone module that adds a list of main constructs just loaded as drones.
 */
using System.Collections.Generic;
using SeltaVel.Modding;

public interface IDrones : IDronesRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	List<MainConstruct> MyJustLoadedDrones { get; }
}
