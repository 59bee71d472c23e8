namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// Who is editing a set of game rule constants. The world's designer and the running
	/// instance can lock constants; the player, editing from the options menu, cannot change a
	/// locked constant.
	/// </summary>
	public enum ChangeStage
	{
		/// <summary>The world (planet) designer, from the map editor settings.</summary>
		WorldScriptable,

		/// <summary>The running game instance, from the instance editor.</summary>
		Instance,

		/// <summary>The player's own choices, from the options menu.</summary>
		Stage2
	}
}
