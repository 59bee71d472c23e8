using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scrapping
{
	/// <summary>
	/// Full view of the scrapping module; starting a scrap is in the restricted view.
	/// </summary>
	public interface IScrapping : IScrappingRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
