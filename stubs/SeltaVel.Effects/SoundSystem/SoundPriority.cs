// Replacement for the framework's SoundPriority, written from its callers.
namespace SeltaVel.Effects.SoundSystem
{
	/// <summary>
	/// How much a sound matters when too many want to play at once. Callers name the same levels in
	/// several spellings; each spelling is the same value as its plain name.
	/// </summary>
	public enum SoundPriority
	{
		SelfSilencingEffects,
		NotImportant,
		Low,
		Normal,
		Medium,
		MediumImportant,
		High,
		Essential,
		DontAllowTwoInAShortWindowIfCanBeHeardPotentiallyBySeveral,
		LOW = Low,
		high = High,
		ESSENTIAL = Essential
	}
}
