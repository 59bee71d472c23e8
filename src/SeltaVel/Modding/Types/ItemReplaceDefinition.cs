/*
 * Draws the editor for an item replacement: two GUID pickers set or clear the references to the
 * item being replaced and to its replacement, both held by the base class.
 */
using SeltaVel.Core.Id;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;

namespace SeltaVel.Modding.Types
{
	public class ItemReplaceDefinition : ModComponentReplaceAbstract
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Types_ItemDefinition_Replace");

		public override void GuiEditor()
		{
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Item", "Item to replace", true), this.GuidToReplace.Reference, false, delegate (ComponentId t)
			{
				this.GuidToReplace.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Item_Tip", "The identifier of the item you want to replace", true), new float?(200f)), delegate
			{
				this.GuidToReplace.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Item2", "Item to replace it with", true), this.GuidToReplaceWith.Reference, false, delegate (ComponentId t)
			{
				this.GuidToReplaceWith.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Item2_Tip", "The identifier of the item you want to use as the replacement", true), new float?(200f)), delegate
			{
				this.GuidToReplaceWith.ClearReference();
			});
			// The base editor runs last, so its fields appear below the two pickers.
			base.GuiEditor();
		}
	}
}
