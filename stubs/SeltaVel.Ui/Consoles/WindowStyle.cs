// Replacement for the framework's WindowStyle (the kind of a console window, given where a window id goes), written from its callers.
namespace SeltaVel.Ui.Consoles
{
	public enum WindowStyle
	{
		Vanilla
	}
}
