/*
 * Contributes the building-controls section of the wiki: a Building entry page with Common,
 * Keyboard and Mouse Controls pages under it. Wiki calls Create, then PopulateNow through
 * Populate, then Link. The page properties set in Create must therefore exist before the other two
 * run.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using Localisation.Runtime.FileManagers.Files;
    using Localisation;
    using PlayerProfiles;

    public class BuildModeWiki : MakeWiki
    {
        public static ILocFile _locFile;

        static BuildModeWiki()
        {
            _locFile = Loc.GetFile("Wiki_BuildMode");
        }

        public Page Build {get; private set;}
        public Page CommonControls { get; private set; }
        public Page KeyboardControls { get; private set; }
        public Page MouseControls { get; private set; }

        public override void Create(Wiki w)
        {
            Build = w.AddPage(_locFile.Get("Section_Building", "Building"), this);
            // Marks this page as the section's entry point.
            Build.EntryPoint = true;

            CommonControls = w.AddPage(_locFile.Get("Section_CommonControls", "Common Controls"), this);
            KeyboardControls = w.AddPage(_locFile.Get("Section_KeyboardControls", "Keyboard Controls"), this);
            MouseControls = w.AddPage(_locFile.Get("Section_MouseControls", "Mouse Controls"), this);
        }

        public override void PopulateNow(Wiki w)
        {
            // Looks up the current key definition for vehicle freeze through the cached key map
            // and lists it under common controls.
            CommonControls.AddContent(new KeyMapping(KeyDef(KeyInputsFtd.VehicleFreeze), _locFile.Get("Button_Freeze", "Freeze the vehicle")));

            Build.AddContent(new Text(_locFile.Get("String_MouseOrKeyboard", "Building can be done using predominantly the keyboard (recommended) or predominently the mouse (like other building games). From here you'll find links to keyboard specific controls, mouse specific controls and also controls that are common to both.")));
        }

        public override void Link(Wiki w)
        {
            // Adds three downward links, one per child page, each stored on both pages.
            w.AddLink(Build, CommonControls, MouseControls, KeyboardControls);

            // Links each pair of the three child pages sideways: Mouse–Common, Mouse–Keyboard and
            // Common–Keyboard.
            w.AddSidewaysLink(MouseControls, CommonControls, KeyboardControls);
        }
    }
}
