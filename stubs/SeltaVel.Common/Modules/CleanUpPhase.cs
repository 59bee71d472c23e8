// Replacement for the framework's CleanUpPhase, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// The two phases a construct module is taken through, in this order, when it is cleaned up: first it leaves the
	/// schedulers, pools, task sequences and events it joined (0), then it drops its data (1). Callers name the phases
	/// in several ways, always one of each pair for the first and the other for the second (Early and Late, PreAssembly
	/// and the rest, BlockMop and FinalCleanUp...): each name stands for one of the two.
	/// </summary>
	public enum CleanUpPhase
	{
		PreClean = 0,
		Early = 0,
		EarlyPhase = 0,
		EarlyOnApplicationQuit = 0,
		AtBeginning = 0,
		Start = 0,
		beforeBuilding = 0,
		One = 0,
		Primary = 0,
		BeforeRemoveRefs = 0,
		NotifyModules = 0,
		CheckCleanUpReady = 0,
		DataUnregistration = 0,
		LinksToUsAndPools = 0,
		IntraUpdateElements = 0,
		Serialisation = 1,
		Variables = 1,
		BlockMop = 0,
		PreAssembly = 0,
		Structure = 1,
		PostAssembly = 1,
		Phase1 = 0,
		Main = 0,
		Phase = 1,
		Phase2 = 1,
		Middle = 1,
		Clean = 1,
		Fast = 1,
		Full = 1,
		Total = 0,
		Two = 1,
		Secondary = 1,
		Recycle = 1,
		BeforeInstanceRelease = 0,
		AfterInstanceRelease = 1,
		BeforeDestroy = 0,
		Destroy = 1,
		Destruction = 0,
		AfterDestroy = 1,
		Late = 1,
		LatePhase = 1,
		LateOnSceneChange = 1,
		AtEnd = 1,
		End = 1,
		FinalCleanUp = 1
	}
}
