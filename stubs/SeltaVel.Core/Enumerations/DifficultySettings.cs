// Replacement for the framework's DifficultySettings (how hard the game is), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum DifficultySettings
	{
		Easy,
		Medium,
		Hard,
		VeryHard,
		Sandbox,
		Custom,
		Creative,
		custom,
		easy,
		medium,
		hard,
		veryhard,
		ModeratelyHard,
		Dei,
		VeryGood2
	}
}
