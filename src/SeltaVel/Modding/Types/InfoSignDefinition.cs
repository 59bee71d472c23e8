/*
 * Defines an info sign: help text with a mouse-over tooltip that a mod places on an inventory page
 * of the UI. Position is stored as a centre point in a fixed 1280 by 800 UI space, and TopLeftX
 * and TopLeftY derive the corner from that centre and the size. GuiEditor edits the page
 * reference, position, text, tooltip and rotation with clamped step editors. A preview toggle,
 * read by GuiAfterwardsOutOfBox, asks InventoryGUI to draw the signs for the chosen page.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
    public class InfoSignDefinition : ModComponentAbstract
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Takes an inventory page or item GUID; its Guid is what the preview passes to
        /// InventoryGUI.
        /// </summary>
        public ReferenceToComponentId PageToDisplayOn { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// Left edge from the centre: with the defaults, 640 - 200 / 2 = 540.
        /// </summary>
        public float TopLeftX
        {
            get
            {
                return this.XPosition - this.Width / 2f;
            }
        }
        /// <summary>
        /// Top edge from the centre: with the defaults, 400 - 50 / 2 = 375.
        /// </summary>
        public float TopLeftY
        {
            get
            {
                return this.YPosition - this.Height / 2f;
            }
        }
        public float XPosition { get; set; }
        public float YPosition { get; set; }
        public string TextToDisplay { get; set; }
        public string ToolTipText { get; set; }
        public float Rotation { get; set; }

        /// <summary>
        /// Editor-only preview switch, false until ticked in GuiEditor.
        /// </summary>
        private bool displaySign { get; set; }

        static InfoSignDefinition()
        {
            _locFile = Loc.GetFile("Modding_Types_InfoSignDefinition");
        }

        public InfoSignDefinition() : base()
        {
            PageToDisplayOn = new ReferenceToComponentId();
            // These defaults put the sign's centre at the middle of the 1280 by 800 UI.
            XPosition = 640f;
            YPosition = 400f;
            TextToDisplay = _locFile.Get("String_Text", "Help text", true);
            ToolTipText = _locFile.Get("Tip_ToolTipMouseoverDescription", "Tool tip mouse-over description goes here", true);
            Width = 200f;
            Height = 50f;
        }

        public override void GuiEditor()
        {
            base.GuiEditor();
            MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_InventoryPage", "Inventory page to display on", true), PageToDisplayOn.Reference, true, t => PageToDisplayOn.Reference = t, new ToolTip(_locFile.Get("Display_InventoryPage_Tip", "Put an inventory page or item GUID in here and it will display on this inventory page or variant page in the inventory UI", true), 200f), () => PageToDisplayOn.ClearReference());

            // The buttons step by 10 and the result is clamped to 0 to 1280, so a typed 1300
            // becomes 1280; the 640 matches the constructor default.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_XPosition", "X position", true), XPosition, 0, t => t - 10f, t => t + 10f, t => t.ReturnIfSuccess(640f), t => Mathf.Clamp(t, 0f, 1280f), t => XPosition = t, new ToolTip(_locFile.Get("Option_XPosition_Tip", "The X position (from left to right) in the UI to centre this info sign. The UI is 1280 units wide (regardless of screen resolution)!", true), 200f), false);
            // Same scheme for Y, clamped to 0 to 800, with 400 matching the default.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_YPosition", "Y position", true), YPosition, 0, t => t - 10f, t => t + 10f, t => t.ReturnIfSuccess(400f), t => Mathf.Clamp(t, 0f, 800f), t => YPosition = t, new ToolTip(_locFile.Get("Option_YPosition_Tip", "The Y position (from the top down) in the UI to centre this info sign. The UI is 800 units tall (regardless of screen resolution)!", true), 200f), false);

            TextToDisplay = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_SignText", "Sign text", true), TextToDisplay, new ToolTip(_locFile.Get("Input_SignText_Tip", "What is actually written on the sign", true), 200f));
            ToolTipText = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_TooltipText", "Tool-tip text", true), ToolTipText, new ToolTip(_locFile.Get("Input_TooltipText_Tip", "What flashes up when user moves mouse over text", true), 200f));

            // Rotation steps by 5 degrees and is clamped to -180 to 180.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_Rotation", "Rotation (degrees)", true), Rotation, 0, t => t - 5f, t => t + 5f, t => t.ReturnIfSuccess(0f), t => Mathf.Clamp(t, -180f, 180f), t => Rotation = t, new ToolTip(_locFile.Get("Option_Rotation_Tip", "The rotation of the sign. negative points it upwards and positive will angle it downwards. 0 is flat.", true), 200f), false);

            displaySign = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_Display", "Display the sign here", true), displaySign, new ToolTip(_locFile.Get("Toggle_Display_Tip", "Toggle preview on and off", true), 200f));
        }

        /// <summary>
        /// Runs after the editor box; only while the preview toggle is on does it ask InventoryGUI
        /// to draw the signs for the referenced page.
        /// </summary>
        public override void GuiAfterwardsOutOfBox()
        {
            if (displaySign)
            {
                InventoryGUI.DisplayInfoSigns(PageToDisplayOn.Reference.Guid);
            }
        }
    }
}
