/*
 * Draws an immediate-mode window for editing the colour held by a ColorClass. A static working
 * copy of the colour is loaded from the focus on the first OnGui after SetGuiSettings resets the
 * init flag. Three sliders edit it as whole values from 0 to 255. Apply writes the copy back and
 * raises AdvAmmoCustomisationGui's tracer update flag. Close leaves the focus untouched. The
 * colour and flag are static, so every instance shares them.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class TracerColorGUI : ThrowAwayObjectGui<ColorClass>
    {
        public static ILocFile _locFile;
        /// <summary>
        /// The edited colour, kept apart from the focus until Apply.
        /// </summary>
        public static Color _currentColor;
        private static bool _isInitDone;
        

        static TracerColorGUI()
        {
            _currentColor = Color.white;
            _isInitDone = false;
            _locFile = Loc.GetFile("APS_AmmoCustomiserGUI");
        }
        
        public override void SetGuiSettings()
        {
            GuiSettings.QGui = true;
            // Clearing the flag makes the next OnGui reload the focus colour; without it a
            // reopened window would still show the last unapplied edits.
            _isInitDone = false;
        }

        public override void OnGui()
        {
            if (_isInitDone == false)
            {
                _isInitDone = true;
                // Done only once per opening, so slider edits aren't overwritten by the focus
                // colour every frame.
                _currentColor = _focus.TheColor;
            }

            GUILayout.BeginArea(new Rect(40f, 40f, 400f, 220f), _locFile.Get("Area_SelectTracerColor", "Select tracer color"), GUI.skin.window);
            GUISliders.TotalWidthOfWindow = 400;
            GUISliders.TextWidth = 100;
            GUISliders.UpperMargin = 40;
            GUISliders.DecimalPlaces = 0;
            
            // Channels are stored as 0 to 1 and shown as 0 to 255. For example, r of 0.5 shows as
            // (int)127.5 = 127, and a returned 127 becomes 127/255, about 0.498, which shows as
            // 127 again on the next frame.
            _currentColor.r = GUISliders.DisplaySlider(0, _locFile.Get("Slider_ColorR", "Red [-]"), (int)(255 * _currentColor.r), 0, 255, NoLimitMode.Prohibited,
                new ToolTip(_locFile.Get("Slider_Color_Tip", "The color of the flare."))) / 255f;
            // The slider result is cut to a whole step before being scaled back to 0 to 1; blue
            // below does the same.
            _currentColor.g = (int)GUISliders.DisplaySlider(1, _locFile.Get("Slider_ColorG", "Green [-]"), (int)(255 * _currentColor.g), 0, 255,
                NoLimitMode.Prohibited, new ToolTip(_locFile.Get("Slider_Color_Tip", "The color of the flare."))) / 255f;
            _currentColor.b = (int)GUISliders.DisplaySlider(2, _locFile.Get("Slider_ColorB", "Blue [-]"), (int)(255 * _currentColor.b), 0, 255, NoLimitMode.Prohibited,
                new ToolTip(_locFile.Get("Slider_Color_Tip", "The color of the flare."))) / 255f;
            
            if (GuiCommon.DisplayCloseButton(400))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                // Closing without Apply drops the edits, because only the static copy was changed.
                DeactivateGui();
            }

            GUILayout.Space(135f);
            GUILayout.BeginHorizontal();
            GUILayout.Space(30f);
            if (GUILayout.Button(_locFile.Get("Button_Apply", "Apply"), GUILayout.ExpandHeight(false)))
            {
                // Commits the colour, then flags the customisation window so it picks up the new
                // tracer colour.
                _focus.TheColor = _currentColor;
                AdvAmmoCustomisationGui._mustUpdateTracerColor = true;
                GUISoundManager.GetSingleton().PlaySuccess();
                DeactivateGui();
            }

            // The background colour is changed only for the preview swatch and then restored, so
            // later GUI drawing keeps its normal tint.
            var backUp = GUI.backgroundColor;
            GUI.backgroundColor = _currentColor;
            GUILayout.Label("", "empty", GUILayout.Height(20f));
            GUILayout.Label("", "buttonwhite", GUILayout.Height(20f));
            GUI.backgroundColor = backUp;

            GUILayout.Space(30f);
            // Closes the horizontal group and then the area, in the reverse order they were
            // opened.
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
        
    }
}
