// Stand-in for the framework's mod editor window (ModdingGui): the editor's screens are not in the tree, so
// "Create" in the main menu's Mods row opens no window; it only keeps that it was asked to open.
namespace SeltaVel.Modding.Ui
{
	/// <summary>
	/// The mod editor window. It keeps whether it has been opened; nothing is laid out here.
	/// </summary>
	public class ModdingGui
	{
		public static ModdingGui Instance { get; } = new ModdingGui();

		public bool Showing { get; private set; }

		public void ActivateGui()
		{
			Showing = true;
		}
	}
}
