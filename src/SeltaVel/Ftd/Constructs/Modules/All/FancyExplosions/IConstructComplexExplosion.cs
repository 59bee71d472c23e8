using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.FancyExplosions
{
	/// <summary>
	/// Full view of the complex explosion module.
	/// </summary>
	public interface IConstructComplexExplosion : IBlockToConstructComplexExplosion, IFullModuleInterface
	{
	}
}
