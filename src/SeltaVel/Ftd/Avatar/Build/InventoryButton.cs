/*
 * Draws one inventory cell with Unity's immediate-mode GUI and reports what the player did with
 * it. Button places the cell at the column and row offsets held in vXPos and vYPos, then draws the
 * main button. Over its top-left corner it may draw a back or manual-link button, and it forces a
 * tooltip for whichever control is hovered. Last it overlays the thumbnail and the material cost.
 * The offset arrays are filled from outside and must cover every item's grid position before
 * Button is called.
 */
using UnityEngine;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Layouts;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.LearningMaterial;
using SeltaVel.ScriptableObjects;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Avatar.Build
{
    public class InventoryButton
    {
        private SO_Inventory SO;

        public Rect LastRect { get; private set; }
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_InventoryGUI");

        public float[] vXPos = new float[10];
        public float[] vYPos = new float[6]; 

        public InventoryButton(SO_Inventory s)
        {
            SO = s;
        }

        /// <summary>
        /// Returns 0 for no click, 1 for the main button, 2 for the back button and 3 for the
        /// manual link. mouseIsOverItem is set when the main button or the thumbnail label is
        /// hovered. It issues GUI calls, so it belongs inside an OnGUI pass.
        /// </summary>
        public int Button(InventoryItemBaseClass item, GUIStyle style, bool isMouseOver, bool drawBackButton, out bool mouseIsOverItem)
        {
            int x = item.InventoryXPosition;
            int y = item.InventoryYPosition;

            // The tooltip slot carries the component name, which DrawIcon later compares with
            // GUI.tooltip to detect hovering.
            GUIContent content = new GUIContent(drawBackButton ? item.GetInventoryName() : item.GetInventoryNameConsideringVariants(), null, item.ComponentId.Name);

            var lifting = item.GetInventoryMaterialCostWithResources();

            mouseIsOverItem = false;

            // An item position beyond the lengths of vXPos or vYPos throws here.
            LastRect = new Rect(vXPos[x], vYPos[y], SO.xSize, SO.ySize);

            GUIContent buttonContent = new GUIContent(content);

            Texture2D thumbnail = item.GetThumbnail();

            if (thumbnail != null)
            {
                // With a thumbnail, the caption moves to DrawIcon's label on the image instead of
                // the button face.
                buttonContent.text = string.Empty;
            }

            int result = 0;
            int hoveredControl = 0;

            if (GoodButton.Draw(LastRect, buttonContent, style))
            {
                result = 1;
                GUISoundManager.GetSingleton().PlayBeep();
            }

            // Checked straight after each Draw, before the next control, so the hover belongs to
            // the control just drawn.
            if (GoodButton.mouseOver)
            {
                mouseIsOverItem = true;
                hoveredControl = 1;
            }

            // Later buttons overwrite result and hoveredControl, so the back button or manual link takes
            // priority over the main button when both respond.
            if (drawBackButton)
            {
                Rect startRect = new Rect(vXPos[x], vYPos[y], 20f, 20f);
                GUIContent backContent = new GUIContent(string.Empty);
                GUIStyle backStyle = "close";

                if (GoodButton.Draw(startRect, backContent, backStyle))
                {
                    result = 2;
                }

                if (GoodButton.mouseOver)
                {
                    hoveredControl = 2;
                }
            }
            else if (isMouseOver && item.HelpPageIdentifierReference.IsValidReference)
            {
                // Integer division: an SO.xSize of 80 gives a 16 by 16 link square in the cell's
                // top-left corner.
                int smallSize = SO.xSize/5;

                Rect showHelpRect = new Rect(vXPos[x],  vYPos[y], smallSize, smallSize   );

                GUIContent manualLinkContent = new GUIContent(string.Empty);

                if (GoodButton.Draw( showHelpRect ,  manualLinkContent               , SO.STYLE_ManualLink))
                {
                    result = 3;
                    // Opens the manual stacked over the current GUI and jumps to the item's help
                    // page.
                    var ui = new ManWithIndexUi(new ManSubject());
                    ui.ActivateGui(GuiActivateType.Stack);
                    ui.Subject.PageSelected(item.HelpPageIdentifierReference.Reference);
                }

                if (GoodButton.mouseOver)
                {
                    hoveredControl = 3;
                }
            }

            // Only one tooltip is forced per frame, for the control that claimed the hover last.
            switch (hoveredControl)
            {
                case 1:
                    TipDisplayer.Instance.ForceTip(item.GetToolTip(), "blockTip", true);
                    break;
                case 2:
                    TipDisplayer.Instance.ForceTip(new ToolTip(_locFile.Get("UpALevel", "Go up one level.\n\t<<Right clicking in empty screen space will also do this.>>", true), 300f), "upalevel", true);
                    break;
                case 3:
                    TipDisplayer.Instance.ForceTip(new ToolTip(_locFile.Format("Manual", "Read more about this part in the <i><color=magenta>{0}</color></i> page of the manual", item.HelpPageIdentifierReference.Reference.Name), 300f), "manual", true);
                    break;
            }

            if (thumbnail != null)
            {
                if (DrawIcon(x, y, thumbnail, content))
                {
                    mouseIsOverItem = true;
                }
            }

            if (lifting > 0f)
            {
                DisplayCost(x, y, lifting);
            }

            return result;
        }

        public bool DrawIcon(int x, int y, Texture2D thumbnail, GUIContent content)
        {
            if (thumbnail != null)
            {
                var imageRect = new Rect(vXPos[x], vYPos[y], SO.xSize, SO.ySize);

                // The icon alpha applies only to the texture; colour is reset to white so later
                // GUI calls are not tinted.
                GUI.color = new Color(1f, 1f, 1f, SO.IconAlpha);

                GUI.DrawTexture(imageRect, thumbnail, ScaleMode.ScaleToFit);

                GUI.color = Color.white;

                GUI.Label(imageRect, content, SO.STYLE_TextAboveIcon);

                // Unity sets GUI.tooltip to the tooltip of the control under the mouse, so a match
                // means this label is hovered.
                if (GUI.tooltip == content.tooltip)
                {
                    return true;
                }
            }

            return false;
        }

        public void DisplayCost(int x, int y, float cost)
        {
            var textRect = new Rect(vXPos[x], vYPos[y], SO.xSize, 20f);

            GUI.Label(textRect, cost.ToString(), SO.STYLE_ItemCost);
        }
    }
}
