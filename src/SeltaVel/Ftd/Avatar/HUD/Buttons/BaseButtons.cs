/*
 * Lays out HUD buttons in an area along the top right of the screen, with one button for each
 * interface in the displayer's stored list. Callers open the area with CreateAreaInternal, wrap
 * each row in CreateLine and EndLine, and close it with EndArea, because GUILayout needs every
 * Begin matched by an End in the same pass. StoredInterfaces draws the buttons: a left click
 * re-opens an interface and a right click drops it from the list.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;

using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD.Buttons
{
    public class BaseButtons
    {
        public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_HUD_BaseButtons");
        protected readonly FtdKeyMap Keys;

        public BaseButtons()
        {
            Keys = ProfileManager.Instance.GetModule<FtdKeyMap>();
        }

        /// <summary>
        /// The area is 80% of the screen wide and a fixed 400 high, with its top at the console
        /// border. For example, on a 1920-wide screen with a 10 pixel border it is 1536 wide and
        /// starts at x 374. In tutorial games it moves a further 30% of the screen width to the
        /// left.
        /// </summary>
        private Rect GetRect()
        {
            var width = Screen.width * 0.8f;
            var border = ConsoleStyles.Instance.BorderPixels;
            var specialOffset = GAME_STATE.GetGameType() == enumGameType.tutorial ? Screen.width * 0.3f : 0;

            return new Rect(Screen.width - border - width - specialOffset, border, width, 400);
        }

        protected void CreateAreaInternal()
        {
            GUILayout.BeginArea(GetRect());
        }

        public void CreateLine()
        {
            GUILayout.BeginHorizontal();
            // The flexible space comes first, so the buttons added after it are pushed to the
            // right end of the row.
            GUILayout.FlexibleSpace();
        }

        public void EndLine()
        {
            GUILayout.EndHorizontal();
        }

        public void EndArea()
        {
            GUILayout.EndArea();
        }


        public void StoredInterfaces()
        {
            foreach (var gui in GuiDisplayer.GetSingleton().StoredUis)
            {
                var guiDef = gui.GetUiDef();
                var toolTip = guiDef.GetDefaultTip();

                if (toolTip is ToolTip tipe) toolTip = tipe.AddTextAtTopToCreateNewTip(_locFile.Get("Tip_LeftClick", "<<Left click>> to re-open this interface and <<right click to dismiss>>\n", true));

                var t = guiDef.DisplayButton(toolTip);

                if (t == InputType.LeftClick)
                {
                    gui.ActivateGui(GuiActivateType.ToggleDisplayAll);
                }
                else if (t == InputType.RightClick)
                {
                    GuiDisplayer.GetSingleton().StoredUis.Remove(gui);
                    // The loop stops right after a removal, so enumeration does not continue over
                    // the changed list, and at most one interface is dismissed per call.
                    break;
                }
            }
        }
    }
}
