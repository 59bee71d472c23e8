using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// The profile modules whose settings share the "Misc" options tab.
	/// </summary>
	public class MiscFtd
	{
		public readonly MGraphicOptions_Ftd Graphics;

		public readonly MGameplay_Ftd Gameplay;

		public readonly MPersistence Persistence;

		public readonly MVehicleAutosave Autosave;

		public MiscFtd(MGraphicOptions_Ftd graphics, MGameplay_Ftd gameplay, MPersistence persistence, MVehicleAutosave autosave)
		{
			Graphics = graphics;
			Gameplay = gameplay;
			Persistence = persistence;
			Autosave = autosave;
		}
	}
}
