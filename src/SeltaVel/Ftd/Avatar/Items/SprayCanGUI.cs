/*
 * Window for the paint sprayer: a grid of the focused construct's 32 colors, a button that opens
 * the color editor for the current index, and a brush size slider. Left-clicking a swatch selects
 * its index; left-clicking the swatch already selected beeps and closes the window. A right-click
 * also closes it, but only once enterCount, set to 10 on opening and lowered by one each update,
 * has reached zero. Each panel draws only while the sprayer has a construct, and closing calls the
 * sprayer's GuiClosed.
 */
using System.Linq;
using UnityEngine;
using SeltaVel.Ui;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class SprayCanGUI : ThrowAwayObjectGui<PaintSprayer>
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Items_SprayCan_GUI");
        public int enterCount;
        //Grid stuff
        private float[] vXPos = new float[6];
        private float[] vYPos = new float[6];
        public float xSize = 100;
        public float ySize = 100;
        public float xSep = 120;
        public float ySep = 120;
        public float topSep = 20;

        /// <summary>
        /// Grid positions are fixed here: x = 190, 310, ..., 790 and y = 20, 140, ..., 620, so
        /// later changes to xSep or ySep do not move the buttons.
        /// </summary>
        public SprayCanGUI()
        {
            for (int i = 0; i < 6; i++)
            {
                vXPos[i] = 190 + i * xSep;
            }
            for (int i = 0; i < 6; i++)
            {
                vYPos[i] = 20 + i * ySep;
            }
        }

        public override void SetGuiSettings()
        {

        }

        public override void OnDeactivateGui()
        {
            _focus.GuiClosed();
        }

        public override void UpdateWhenActive(ITimeStep t)
        {
            //Sort of reset the counter for deactivating the GUI if we exit a bit early
            enterCount--;
            // Floors at 0, so after ten updates the right-click check below is live.
            enterCount = Mathf.Max(enterCount, 0);
            //Deactivate gui when exiting GUI. 
            if (enterCount == 0 && UnityEngine.Input.GetMouseButtonDown(1))
            {
                DeactivateGui(GuiDeactivateType.Default);
            }
        }

        public override void OnActivateGui()
        {
            enterCount = 10;
        }

        public override void OnGui()
        {
            DisplayColorChanger();
            DisplayColors();
            DisplaySize();
        }

        public void DisplayColorChanger()
        {

            if (_focus != null && _focus.GetConstructable() != null) {
                MainConstruct center = _focus.GetConstructable();
                GUILayout.BeginArea(new Rect(900, topSep, 360, 200), _locFile.Get("Area_Editor", "Editor"), GUI.skin.window);
                if (GUILayout.Button(_locFile.Get("Button_ChangeColor", "Change color")))
                {
                    // Opens the editor for the sprayer's current color index on this construct.
                    FtdColorHelp.BringUpColorEditor(center, _focus.colorIndex);
                }
                GUILayout.EndArea();
            }
             
        }

        public void DisplaySize()
        {
            if (_focus != null && _focus.GetConstructable() != null)
            {
                GUILayout.BeginArea(new Rect(900, topSep+300, 360, 120), _locFile.Get("Area_Editor", "Editor"), GUI.skin.window);
                GUISliders.TotalWidthOfWindow = 360;
                GUISliders.TextWidth = 100;
                GUISliders.UpperMargin = 40;
                GUISliders.DecimalPlaces = 0;

                // Brush size slider runs from 1 to 5 and the result is rounded to a whole number;
                // the slider layout values are set just before it.
                _focus.brushSize =  Mathf.RoundToInt(GUISliders.DisplaySlider(0, _locFile.Get("Display_BrushSize", "Brush Size: "), _focus.brushSize, 1, 5, NoLimitMode.Default, null));

                GUILayout.EndArea();
            }
        }

        public void DisplayColors()
        {
            Color col = new Color();

            if (_focus != null && _focus.GetConstructable() != null)
            {


                // We have the colors from index 0 to index 31
                for (int i = 0; i < 32; i++)
                {
                    col = _focus.GetConstructable().ColorsRestricted.GetColor(i);
                    GUI.backgroundColor = col;

                    // Six swatches per row: integer division gives the row and the remainder the
                    // column, e.g. index 31 lands in row 5, column 1, so all 32 fit in the six
                    // rows of vYPos.
                    int rowNum = Mathf.FloorToInt(i/6);
                    int colNum = i % 6;


                    //Display the selected color differently
                    if (_focus.colorIndex == i)
                    {
                        // The selected swatch is drawn 10 pixels larger on each side, keeping the
                        // same centre.
                        if (GUI.Button(new Rect(vXPos[colNum] - 10f, vYPos[rowNum] - 10f, xSize + 20, ySize + 20), new GUIContent(StaticConstruct.CItoS(i), null, string.Empty), "buttonwhite"))
                        {
                            //play the beep
                            if ((Event.current.button == 0))
                            {
                                GUISoundManager.GetSingleton().PlayBeep();
                                DeactivateGui(GuiDeactivateType.Default);
                                // Stops drawing the remaining swatches once the window closes.
                                return;
                            }
                        }
                    }
                    else
                    {

                        if (GUI.Button(new Rect(vXPos[colNum], vYPos[rowNum], xSize, ySize), new GUIContent(StaticConstruct.CItoS(i).ToString(), null, string.Empty), "buttonwhite"))
                        {
                            //play the beep
                            if ((Event.current.button == 0))
                            {
                                GUISoundManager.GetSingleton().PlayBeep();
                                // The new selection is drawn enlarged from the next GUI pass.
                                _focus.colorIndex = i;
                            }
                        }
                    }
                }

                // Return to white so we don't mess up other potential things.
                GUI.backgroundColor = Color.white;
            }
        }

    }
}
