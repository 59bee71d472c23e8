// Replacement for the framework's CleanUpPhase, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// The phases a construct module is taken through, in this order, when its construct is cleaned up.
	/// </summary>
	public enum CleanUpPhase
	{
		PreClean,
		Early,
		EarlyPhase,
		EarlyOnApplicationQuit,
		AtBeginning,
		Start,
		beforeBuilding,
		One,
		Primary,
		BeforeRemoveRefs,
		NotifyModules,
		CheckCleanUpReady,
		DataUnregistration,
		LinksToUsAndPools,
		IntraUpdateElements,
		Serialisation,
		Variables,
		BlockMop,
		PreAssembly,
		Structure,
		PostAssembly,
		Phase1,
		Main,
		Phase,
		Phase2,
		Middle,
		Clean,
		Fast,
		Full,
		Total,
		Two,
		Secondary,
		Recycle,
		BeforeInstanceRelease,
		AfterInstanceRelease,
		BeforeDestroy,
		Destroy,
		Destruction,
		AfterDestroy,
		Late,
		LatePhase,
		LateOnSceneChange,
		AtEnd,
		End,
		FinalCleanUp
	}
}
