// Replacement for the framework's ItemPreviewer, written from its callers: it draws nothing.
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Modding.Ui
{
	/// <summary>
	/// The mod editor's preview of an item, made and shown for the item being edited. Nothing is
	/// rendered here.
	/// </summary>
	public class ItemPreviewer : ThrowAwayObjectGui<ItemDefinition>
	{
	}
}
