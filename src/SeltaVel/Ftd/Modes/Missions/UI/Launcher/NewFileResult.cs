/*
 * Turns a request to edit one force of a mission into an IResult. GetResult supplies text for the
 * player and reports whether there is something to do; DoAction carries it out.
 * OpenForEditing.OpenThis chooses the result from the force's mandate and usage.
 * EditExistingResult goes straight into the designer with that force. NewFileResult first makes
 * sure a blueprint copy exists in the profile's "Story Missions" folder and points the force at
 * it. NullResult only carries a message and does nothing.
 */
using System.Collections.Generic;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.TreeSelection;
using SeltaVel.Ftd.Modes.Changing;
using Debug = UnityEngine.Debug;

namespace SeltaVel.Ftd.Modes.Missions.UI.Launcher
{
    public class EditExistingResult : IResult
    {
        private readonly InstanceSpecification _mission;
        private readonly InstanceForceUsageSpec _force;
        public static ILocFile _locFile;
        static EditExistingResult()
        {
            _locFile = Localisation.Loc.GetFile("Missions_Launcher_EditExistingResult");
        }

        public EditExistingResult(InstanceSpecification mission, InstanceForceUsageSpec force)
        {
            _mission = mission;
            _force = force;
        }


        /// <summary>
        /// This always reports true, since an existing force can always be opened.
        /// </summary>
        public bool GetResult(out string resultText)
        {
            resultText = _locFile.Get("String_BeginEditing", "Launch you into designer to begin editing");
            return true;
        }

        public void DoAction()
        {
            // The designer request carries only this force and the mission's id, so the designer
            // opens that single force for this mission.
            ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest {Forces = new List<InstanceForceUsageSpec> {_force}, MissionId = _mission.Header.Id }, new BasicOptions());
        }
    }

    public class NewFileResult : IResult
    {
        private readonly InstanceSpecification _mission;
        private readonly InstanceForceUsageSpec _force;
        public readonly string _filename;
        public static ILocFile _locFile;
        static NewFileResult()
        {
            _locFile = Localisation.Loc.GetFile("Missions_Launcher_NewFileResult");
        }

        public NewFileResult(InstanceSpecification mission, InstanceForceUsageSpec force, string filename)
        {
            _mission = mission;
            _force = force;
            _filename = filename;
        }

        public bool GetResult(out string resultText)
        {
            resultText = _locFile.Format("Return_CreateAFile", "Create a file called {0} in a \"Story Mission\" sub folder (if file doesn't exist) and launch you into designer to begin editing it.", _filename);
            return true;
        }

        /// <summary>
        /// The steps go from the blueprint root to the subfolder named after the current profile,
        /// create "Story Missions" inside it, then refresh so the new folder exists in the browser
        /// before stepping into it.
        /// </summary>
        public void DoAction()
        {
            TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> elem;

            var blueprintFolder = GameFolders.GetCombinedBlueprintFolder(true);
            elem = FtdGuiUtils.GetFileBrowserFor(blueprintFolder);
            elem.GoToRoot();
            elem.GoToMatchingSub(t => t.Name == ProfileManager.Instance.GetProfileName());
            elem.CurrentSource.CreateFolder("Story Missions");
            elem.Refresh();
            elem.GoToMatchingSub(t => t.Name == "Story Missions");
            var file = elem.CurrentSource.GetFile(_filename, true);
            // A file that already exists is left unchanged. Only when it is missing is the force's
            // current blueprint loaded, renamed to the file name, stamped with the player's author
            // stamp and saved there.
            if (!file.Exists)
            {
                var bp = _force.GetBlueprintFile().Load(true);
                bp.blueprintName = _filename;
                bp.SetAllAuthors(ProfileManager.Instance.GetModule<MProgression_Ftd>().GetAuthorStamp());
                file.Save(bp);
            }

            // The force is pointed at this file whether it was just created or already existed, so
            // the designer opens the player's own copy.
            _force.SetUsage_Own(file.TempGetFilePath(), _filename);

            // The browser is refreshed again so a newly saved file appears before the mode change.
            elem.Refresh();
            ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest { Forces = new List<InstanceForceUsageSpec> { _force }, MissionId = _mission.Header.Id }, new BasicOptions());
        }
    }

    public static class OpenForEditing
    {
        public static ILocFile _locFile;
        static OpenForEditing()
        {
            _locFile = Localisation.Loc.GetFile("Missions_Launcher_OpenForEditing");
        }

        /// <summary>
        /// For an optional or similar mandate, prescribed usage gives NewFileResult, usage none
        /// gives a NullResult, and any other usage gives EditExistingResult. Every other mandate
        /// gives the "cannot edit" NullResult.
        /// </summary>
        public static IResult OpenThis(InstanceSpecification mission, InstanceForceUsageSpec force)
        {
            if (force.Mandate == enumForceMandate.optional || force.Mandate == enumForceMandate.similar)
            {
                if (force.Usage == enumUseOption.prescribed)
                {
                    var date = System.DateTime.Today;
                    // The name joins the force name, the mission name shortened to 8 characters
                    // and today's date, separated by "- ". With the invariant culture, the weekday
                    // and month abbreviations do not depend on the player's locale.
                    var filename = string.Format("{0}- {1}- {2}", force.Name, Strings.ShortenString(mission.Header.Name.ToString(), 8, ""), date.ToString("ddd dd MMM yyy", System.Globalization.CultureInfo.InvariantCulture));
                    return new NewFileResult(mission, force, filename);
                }
                if (force.Usage == enumUseOption.none)
                {
                    return new NullResult(_locFile.Get("Return_NotUseThisForce", "You have selected to not use this force"));
                }
                return new EditExistingResult(mission, force);
            }
            return new NullResult(_locFile.Get("Return_CannotEditAPrescribedForce", "You cannot edit a prescribed force"));
        }
    }

    public class NullResult : IResult
    {
        private readonly string _text;

        public NullResult(string resultText)
        {
            _text = resultText;
        }

        /// <summary>
        /// This always reports false, so the text is shown as a reason and there is nothing to act
        /// on.
        /// </summary>
        public bool GetResult(out string resultText)
        {
            resultText = _text;
            return false;
        }
        public void DoAction()
        {
        }
    }
}
