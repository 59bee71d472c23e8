/*
 * Maps each ShellDirection to a list of BlockInShell, and reports front, right and top areas.
 */
using SeltaVel.Modding;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	public interface IShellRestricted : IRestrictedModuleInterface
	{
		Dictionary<ShellDirection, List<BlockInShell>> SidesList { get; }

		float FrontArea();

		float RightArea();

		float TopArea();
	}
}
