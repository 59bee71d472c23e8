/*
 * Builds a small centred console window for a Warnings object, with one description line and five
 * toggles, each tied to one WarningSoundToggles flag on the object's Data. Each toggle gets its
 * checked state from Data.CheckFlag and changes it through Data.Toggle. Its MouseOverFunction
 * calls Warnings.Noise with a matching WarningType, so hovering plays that warning's sound. All
 * text is fetched by key from one localisation file held in a static field shared by every
 * instance.
 */
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Lasers.MunitionWarnings
{
    public class WarningSettingsUi : ConsoleUi<Warnings>
    {
      /// <summary>
      /// Static, so the file is looked up once for the class and shared by every window built from
      /// it.
      /// </summary>
      public static ILocFile _locFile = Loc.GetFile("Laser_MissileWarnerUI");

      public WarningSettingsUi(Warnings warnings) : base(warnings) { }

        ///  This is where the floating screen is actually put together 
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Warning sound settings", true), WindowSizing.GetCentralSmall());

            window.DisplayTextPrompt = false;

            /// Segments divide the window up into vertical sections 
            /// They're entirely customisable, but for simplicity we'll use a standard segment 
            var segment = window.Screen.CreateStandardSegment();


            segment.AddInterpretter(StringDisplay.Quick(
                _locFile.Get("Window_Description", "Select which types of warning you'd like to hear.", true)));

            // The setter ignores the incoming bool b and calls Data.Toggle with the flag, and the
            // getter reads the result back with CheckFlag. The Quick pattern repeats for all five
            // options. MouseOverFunction is set on the toggle that Quick returns, so hovering
            // previews the missile sound.
            segment.AddInterpretter(SubjectiveToggle<Warnings>.Quick(_focus, _locFile.Get("Option_MissileSeen", "Missile Seen", true),
                new ToolTip(_locFile.Get("Option_MissileSeen_Tip", "A munition warner will make a noise when a missile is detected", true), 200f),
                (I, b) => I.Data.Toggle(WarningSoundToggles.MissileSeen), each => each.Data.CheckFlag(WarningSoundToggles.MissileSeen))).MouseOverFunction = I => I.Noise(WarningType.MissileDetected);

            segment.AddInterpretter(SubjectiveToggle<Warnings>.Quick(_focus, _locFile.Get("Option_ShellSeen", "Shell Seen", true),
                new ToolTip(_locFile.Get("Option_ShellSeen_Tip", "A munition warner will make a noise when a shell is detected", true), 200f),
                (I, b) => I.Data.Toggle(WarningSoundToggles.ShellSeen), each => each.Data.CheckFlag(WarningSoundToggles.ShellSeen))).MouseOverFunction = I => I.Noise(WarningType.ShellDetected);

            // The torpedo option previews with MissileDetectedWithSonar. The two ping options
            // below pair RadarPing with MissileRadarPingReceived and SonarPing with
            // MissileSonarPingReceived.
            segment.AddInterpretter(SubjectiveToggle<Warnings>.Quick(_focus, _locFile.Get("Option_TorpedoHeard", "Torpedo Heard", true),
                new ToolTip(_locFile.Get("Option_TorpedoHeard_Tip", "A passive sonar will make a noise when a torpedo has been heard", true), 200f),
                (I, b) => I.Data.Toggle(WarningSoundToggles.TorpedoHeard), each => each.Data.CheckFlag(WarningSoundToggles.TorpedoHeard))).MouseOverFunction = I => I.Noise(WarningType.MissileDetectedWithSonar);
            
            segment.AddInterpretter(SubjectiveToggle<Warnings>.Quick(_focus, _locFile.Get("Option_RadarPinged", "Radar Pinged", true),
                new ToolTip(_locFile.Get("Option_RadarPinged_Tip", "A passive radar will make a noise when a radar ping is detected", true), 200f),
                (I, b) => I.Data.Toggle(WarningSoundToggles.RadarPing), each => each.Data.CheckFlag(WarningSoundToggles.RadarPing))).MouseOverFunction = I => I.Noise(WarningType.MissileRadarPingReceived);

            segment.AddInterpretter(SubjectiveToggle<Warnings>.Quick(_focus, _locFile.Get("Option_SonarPinged", "Sonar Pinged", true),
                new ToolTip(_locFile.Get("Option_SonarPinged_Tip", "A passive sonar will make a noise when a sonar ping is detected", true), 200f),
                (I, b) => I.Data.Toggle(WarningSoundToggles.SonarPing), each => each.Data.CheckFlag(WarningSoundToggles.SonarPing))).MouseOverFunction = I => I.Noise(WarningType.MissileSonarPingReceived);

            return window;
        }
    }
}
