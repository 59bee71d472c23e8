/*
 * GUI drawn while a battle runs, with a settable flag for considering ending it.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
	public interface IRunningGui
	{
		void GUIEntry(bool onMap);

		bool ConsideringEndingBattle { get; set; }
	}
}
