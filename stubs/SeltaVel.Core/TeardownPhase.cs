// Replacement for the framework's TeardownPhase (when a registered reset runs in a teardown, earliest first), written from its callers.
namespace SeltaVel.Core
{
	public enum TeardownPhase
	{
		PhaseOne,
		Initial,
		Early,
		EarlyDestroyBeBc4Cache,
		BeforeScene,
		BeforeLevelLoaded,
		InBetweenScenes,
		Second,
		Two,
		B,
		Normal,
		NormalOperations,
		General,
		Universe,
		Lesson,
		Singleton_Release,
		Fourth,
		Drop,
		Clearup,
		PostTest,
		PostTeardown,
		WhenUnitTesting,
		EstablishedInCaseOfRerun,
		TEAR_ME_DOWN,
		FinalCleanup,
		FinalTeardown1,
		AfterAll,
		Last
	}
}
