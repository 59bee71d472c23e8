/*
 * Drives the dialog for publishing a mod to the Steam workshop. UploadModSubject wraps a
 * WorkshopModUpload seeded from the mod file's header. UploadModUi opens a window holding a single
 * UploadModTab, which lays out explanation, file status, title, description, tag toggles, terms of
 * service and an upload button, all bound to that one subject. The subject is the shared state:
 * every control reads or edits its UploadPackage, and the editing controls consult
 * PublishingLocked before writing. Pressing the button submits only when the package reports it is
 * ready.
 */
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Modding.FilesAndFolders;
using SeltaVel.PlayerProfiles;
using SeltaVel.PlayerProfiles._Modules;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;


namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificNew
{
    /// <summary>
    /// Shared base for the mod and planet upload subjects. The terms-of-service flag is forwarded
    /// to the profile's MFtdWorkshops module rather than stored here, so every subject built from
    /// the same module reads and writes the same flag.
    /// </summary>
    public abstract class UploadSubjectBase : ITermsOfService, ILocked
    {
        private MFtdWorkshops _profile;

        protected UploadSubjectBase()
        {
            _profile = ProfileManager.Instance.GetModule<MFtdWorkshops>();
        }

        //  ------------------------------

        public abstract bool PublishingLocked { get; }

        //  ------------------------------

        public bool TermsOfService
        {
            get => _profile.TermsOfService;
            set => _profile.TermsOfService = value;
        }
    }

    //  ------------------------------------------

    public class UploadModSubject : UploadSubjectBase
    {
        public WorkshopModUpload UploadPackage;


        public UploadModSubject(ModFile toUpload)
        {
            // Title and description start from the mod's header, and the user can change them
            // through the title and description inputs.
            UploadPackage = new WorkshopModUpload()
            {
                Title = toUpload.Header.ComponentId.Name,
                Description = toUpload.Header.Description.ToString()
            };
            UploadPackage.Outgoing.SetFolderPath(toUpload);
            // Every mod upload starts with the #mod tag, and the tag toggles add others to the
            // same list.
            UploadPackage.SetTags("#mod");
        }

        //  ------------------------------

        public void DoUpload()
        {
            // The same readiness check drives the upload button's fade, so a press while the
            // button is faded does nothing.
            if (UploadPackage.GetStateBool(true))
            {
                UploadPackage.Submit();
            }
        }

        //  ------------------------------

        public override bool PublishingLocked => UploadPackage.LockedForPublishing(true);
    }

    //  ------------------------------------------

    public class UploadModTab : SuperScreen<UploadModSubject>
    {
        public static ILocFile _locFile;


        static UploadModTab()
        {
            _locFile = Loc.GetFile("Modding_Create_UploadModTab");
        }


        public UploadModTab(ConsoleWindow window, UploadModSubject focus) : base(window, focus) { }

        public override void Build()
        {
            CreateHeader(_locFile.Get("Header_Explanation", "Explanation", true));

            var s = CreateStandardSegment();
            s.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_PressCreateWorkshopItem", "Select a mod to upload. The entire mod and preview image will be copied into a temporary location for the upload to the workshop. If you put an image in the folder called [modname].jpg it will be used as the steam workshop preview image. Give the asset a title, description and tags and press <i>Create Workshop Item</i>.", true)));

            CreateHeader(_locFile.Get("Header_FileInfo", "File info", true));
            var ss = CreateStandardSegment();
            // Built by a getter rather than once, so the text follows the package's current folder
            // and image state.
            ss.AddInterpretter(SubjectiveDisplay<WorkshopModUpload>.Quick(_focus.UploadPackage, M.m<WorkshopModUpload>(I =>
            {
                var sb = new System.Text.StringBuilder();
                CommonUiThings.GetFileInfoNew(sb, I.Outgoing.FolderExists, I.Outgoing.ImageExists, I.Outgoing.FolderPath, I.Outgoing.ImagePath);


                return sb.ToString();
            })));


            CreateHeader(_locFile.Get("Header_WorkshopSettings", "Workshop settings", true));

            // The title and description inputs go into the same segment as the file info text
            // above.
            TagsPickerUi.TitleAndDescription(ss, _focus, _focus.UploadPackage);

            // The toggles edit UploadPackage.Tags in place, so the #mod tag set in the constructor
            // shows as ticked if it is among the available tags.
            TagsPickerUi.PickTags(this, _focus, WorkshopTags.AvailableModTags, _focus.UploadPackage.Tags);

            CreateSpace();

            TermsOfServiceUiLayout.Display(this, _focus);

            CreateSpace();


            var uploadSegment = CreateStandardHorizontalSegment();
            uploadSegment.SpaceBelow = 30;

            // The label comes from the package's state info, and the press calls DoUpload, which
            // checks readiness again.
            uploadSegment.AddInterpretter(new SubjectiveButton<UploadModSubject>(_focus, M.m<UploadModSubject>(I => I.UploadPackage.GetStateInfo(true, out _)), M.m<UploadModSubject>(new ToolTip(_locFile.Get("Button_Upload_Tip", "The upload button", true), 200f)),
                    null,
                    I => I.DoUpload()))
                        .FadeOut = M.m<UploadModSubject>(I => !I.UploadPackage.GetStateBool(true));
        }
    }

    //  ------------------------------------------

    public class UploadModUi : ConsoleUi<UploadModSubject>
    {
        public static ILocFile _locFile;


        static UploadModUi()
        {
            _locFile = Loc.GetFile("Modding_Create_UploadModUI");
        }

        public UploadModUi(UploadModSubject focus) : base(focus) { }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Mod upload", true), WindowSizing.GetLhs());

            // The window shows neither the text prompt nor the store-for-later button, only the
            // single upload tab.
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;

            window.SetMultipleTabs(new UploadModTab(window, _focus));

            return window;
        }
    }
}
