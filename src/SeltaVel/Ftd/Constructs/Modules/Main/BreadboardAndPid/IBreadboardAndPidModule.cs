/*
 * Three Add and three Remove overloads, one pair each for BreadBoard, AiBreadboard and PIDGP; the
 * compile-time type of the argument picks the overload.
 */
using SeltaVel.Blocks;
using SeltaVel.Blocks.BreadBoards;
using SeltaVel.Modding;
using SeltaVel.Ftd.Blocks_AI;

namespace SeltaVel.Ftd.Constructs.Modules.Main.BreadboardAndPid
{
	public interface IBreadboardAndPidModule : IBreadboardAndPidModuleRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void Add(BreadBoard breadboard);

		void Add(AiBreadboard aiBreadboard);

		void Add(PIDGP pid);

		void Remove(BreadBoard breadboard);

		void Remove(AiBreadboard aiBreadboard);

		void Remove(PIDGP pid);
	}
}
