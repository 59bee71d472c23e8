// Replacement for the framework's ModdingGui, written from its callers: the mod editor window lays
// out nothing here.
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
