/*
 * Draws the stimulus input grid for an advanced stimulus module plus a separate strip of extra
 * buttons, and reports whether the user asked to close. Each key is a 100 by 100 button on a 5 by
 * 5 grid, coloured by its current direction. Clicking a key hands it to the module's SetStimulus.
 * The drive keys M, N and V appear only when the module allows linkage to drives.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Timing;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public static class ControllableBlockGUIPanel
    {
        public static ILocFile _locFile = Loc.GetFile("Control_ControllableBlockGUIPanel");

        /// <summary>
        /// Column positions for grid index 0 to 4, spaced 100 pixels apart so that 100 pixel
        /// buttons touch; index 3 maps to x 350.
        /// </summary>
        private static readonly float[] Xs = new float[]
        {
            50.0f,
            150f,
            250f,
            350f,
            450f
        };

        /// <summary>
        /// Row positions, so Option with column 3 and row 2 lands at (350, 250).
        /// </summary>
        private static readonly float[] Ys = new float[]
        {
            50f,
            150f,
            250f,
            350f,
            450f
        };

        /// <summary>
        /// Returns the result of ExtraButtons, which is true only when closure is allowed and Exit
        /// was clicked this frame.
        /// </summary>
        public static bool InputPanel(AdvStimuliiModule CB, bool allowClosure = true)
        {

            GUILayout.BeginArea(new Rect(600f, 20f, 600f, 600f), _locFile.Get("Area_InputSelectGuiUse", "Input select GUI (Use with \"Complex Controller\")"), GUI.skin.window);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.W, 0, 0);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.S, 0, 1);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.A, 1, 0);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.D, 1, 1);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.Q, 2, 0);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.E, 2, 1);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.Shift, 3, 0);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.Space, 3, 1);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.I, 4, 0);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.K, 4, 1);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.O, 3, 2);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.L, 3, 3);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.J, 2, 3);
            ControllableBlockGUIPanel.Option(CB, enumStimulus.U, 4, 3);
            if (CB.AllowLinkageToDrives)
            {
                ControllableBlockGUIPanel.Option(CB, enumStimulus.M, 0, 4);
                ControllableBlockGUIPanel.Option(CB, enumStimulus.N, 1, 4);
                ControllableBlockGUIPanel.Option(CB, enumStimulus.V, 2, 4);
            }
            // Fills the bottom-right grid cells from (355, 455), where no option button is placed.
            GUI.Label(new Rect(Xs[3] + 5f, Ys[4] + 5f, 190f, 90f), _locFile.Get("Label_InputColours", "Green is a positive input. Red is negative input. Each component can have three of each. For use with \"Complex Controller\" block."), "smallfont");
            
            GUILayout.EndArea();

            bool close = ControllableBlockGUIPanel.ExtraButtons(CB, allowClosure);

            return close;
        }

        public static bool ExtraButtons(AdvStimuliiModule CB, bool allowClosure)
        {
            GUILayout.BeginArea(new Rect(600f, 640f, 600f, 140f), _locFile.Get("Area_AdvancedOptions", "Advanced options"), GUI.skin.window);

            if (GUI.Button(new Rect(40f, 40f, 100f, 60f), _locFile.Get("Button_Copy", "Copy to clipboard")))
                CopyPaster.Copy(CB);

            // Paste is clickable only when the clipboard is ready for this module; otherwise a
            // grey button is drawn and its click is ignored.
            if (CopyPaster.ReadyToPaste(CB))
            {
                if (GUI.Button(new Rect(150f, 40f, 100f, 60f), _locFile.Get("Button_Paste", "Paste from clipboard")))
                    CopyPaster.Paste(CB);
            }
            else
                GUI.Button(new Rect(150f, 40f, 100f, 60f), _locFile.Get("Button_Paste", "Paste from clipboard"), "buttongrey");

            if (GUI.Button(new Rect(260f, 40f, 200f, 60f), _locFile.Get("Button_AllTouchingSimilarComponents", "Spread to all touching similar components")))
            {
            }
            // Reuses allowClosure as the result: it stays true only when Exit is clicked, which
            // also plays a beep, and otherwise becomes false.
            if (allowClosure)
            {
                if (GUI.Button(new Rect(470f, 40f, 100f, 60f), _locFile.Get("Button_Exit", "Exit")))
                    GUISoundManager.GetSingleton().PlayBeep();
                else
                    allowClosure = false;
            }
            GUILayout.EndArea();

            return allowClosure;
        }

        private static void Option(AdvStimuliiModule CB, enumStimulus stim, int x, int y)
        {
            // Up is shown green, Down red and Off as a plain button.
            StimulusDirection direction = CB.HasStimulus(stim);
            string style = null;

            if (direction == StimulusDirection.Down)
                style = "buttonred";
            else if (direction == StimulusDirection.Off)
                style = "button";
            else if (direction == StimulusDirection.Up)
                style = "buttongreen";

            // Clicking hands the key to the module's SetStimulus.
            if (GUI.Button(new Rect(ControllableBlockGUIPanel.Xs[x], ControllableBlockGUIPanel.Ys[y], 100f, 100f), stim.ToString(), style))
                CB.SetStimulus(stim);
        }
    }
}
