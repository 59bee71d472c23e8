/*
 * Extends the base code definition with settings for joining a block group, and carries those
 * settings through both the copy and the editor paths.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Modding.Types
{
    public class ItemCodeDefinition : BaseCodeDefinition
    {
        public static ILocFile _locFile;

        static ItemCodeDefinition()
        {
            _locFile = Loc.GetFile("Modding_Types_ItemCodeDefinition");
        }

        public ItemCodeComponentGroupDefinition GroupConnectionInfo { get; set; }

        public ItemCodeDefinition()
        {
            this.GroupConnectionInfo = new ItemCodeComponentGroupDefinition();
        }

        public ItemCodeDefinition Copy()
        {
            return new ItemCodeDefinition
            {
                ClassName = this.ClassName,
                Variables = this.Variables?.Copy(),
                GroupConnectionInfo = this.GroupConnectionInfo.Copy()
            };
        }

        public override void GuiEditor()
        {
            // Base fields are drawn first, so the group header and toggle appear below them.
            base.GuiEditor();
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_EditAssignmentsTo", "Edit assignments to a block group", true), new ToolTip(_locFile.Get("Header_EditAssignmentsTo_Tip", "If your block is part of a large interconnected group of blocks you'll need these options", true), 200f));
            this.GroupConnectionInfo.ViewTheseOptions = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ShowThisInfo", "Show this info", true), this.GroupConnectionInfo.ViewTheseOptions, new ToolTip(_locFile.Get("Toggle_ShowThisInfo_Tip", "Show these block group asssignment variables", true), 200f));
            // The toggle's value lives on the group settings object, so Copy carries it along; the
            // group controls are drawn only while it is on.
            if (this.GroupConnectionInfo.ViewTheseOptions)
            {
                this.GroupConnectionInfo.GuiEditor();
            }
        }
    }
}
