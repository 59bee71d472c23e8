/*
 * Shows two console windows for the focused construct: a detector table on top and a frameless
 * target-tracking panel below it, with widths scaled from the console font size. If the automatic
 * detection accuracy constant is 1 or more, activation is cancelled and a popup explains why.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;

namespace SeltaVel.Ftd.Detection
{ 
    public class TargetTrackingUi : ConsoleUi<IMainConstructBlock>
    {
        protected AiDetectionComponent _componentOfInterest;

        protected ConsoleWindow detectorWindow;
        protected ConsoleWindow trackingWindow;

        public static ILocFile _locFile;
    
        static TargetTrackingUi()       {
            _locFile= Loc.GetFile("Detection_TargetTrackingUI");
        }

        public TargetTrackingUi(AiDetectionComponent componentOfInterest, IMainConstructBlock focus) : base(focus)
        {
            _componentOfInterest = componentOfInterest;
        }

        public override void OnActivateGui()
        {
            // The UI opens only when the constant is below 1.00 (for example 0.99). The return
            // after DeactivateGui keeps base.OnActivateGui from running.
            if (ConfigurableConstantsNow.Instance.FinalConstants.GetValue<AutomaticDetectionAccuracyAttribute>() >= 1.00f)
            {
                GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_DetectionNotNeeded", "Detection not needed", true),
                    _locFile.Get("Popup_DetectionNotNeeded_Tip", "Automatic detection is set to 100% so all vehicles are using the exact position and speed of their targets. This user interface will become active when automatic detection is 0.99 or less. You can change this in the options menu. Different planets and game modes often use different default values for this.", true)));
                DeactivateGui(GuiDeactivateType.Standard);
                return;
            }
            base.OnActivateGui();
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // Width grows with font size but is capped at 1260. For example, font size 14 gives
            // 798, while 24 gives 1368, which is clamped to 1260.
            float width = 57 * ConsoleStyles.Instance.FontSize;
            width = Mathf.Min(width, 1260f);

            // Detector window spans y 10 to 260, and the tracking window starts at y 280, leaving
            // a 20-unit gap between them.
            detectorWindow = NewWindow(0, _locFile.Get("Window_DetectionComponents", "Detection components", true), new ScaledRectangle(10, 10, width, 250));
            detectorWindow.DisplayTextPrompt = false;
            detectorWindow.SetMultipleTabs(new DetectorPanel(detectorWindow, _focus));

            trackingWindow = NewWindow(1, _locFile.Get("Window_TargetTracking", "Target tracking", true), new ScaledRectangle(10, 280, width, 500));
            trackingWindow.DisplayTextPrompt = false;
            trackingWindow.SetMultipleTabs(new TrackingPanel(trackingWindow, _focus));
            trackingWindow.BackgroundType = BackgroundType.Frameless;
            // The tracking window is the one returned to the caller, while the detector window is
            // kept only in its field.
            return trackingWindow;
        }
    }
}
