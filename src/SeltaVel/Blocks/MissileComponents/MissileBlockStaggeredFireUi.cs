/*
 * Builds the settings window for a staggered fire missile block. It has one segment holding a
 * slider with a nub that edits the block's StaggerData. The localisation file for the window title
 * is loaded once in the static constructor and shared by every instance.
 */
namespace SeltaVel.Blocks.MissileComponents
{
    public class MissileBlockStaggeredFireUi : SeltaVel.Ui.Consoles.ConsoleUi<MissileBlockStaggeredFire>
    {
        public MissileBlockStaggeredFireUi(MissileBlockStaggeredFire focus) : base(focus)
        {
        }
        static MissileBlockStaggeredFireUi()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Missile_Block_StaggeredFireUI");
        }
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        protected override SeltaVel.Ui.Consoles.ConsoleWindow BuildInterface(string suggestedName = "")
        {
            SeltaVel.Ui.Consoles.ConsoleWindow window = this.NewWindow(0, _locFile.Get("WindowTitle", "Staggered fire addon settings", true), new SeltaVel.Ui.Consoles.CentralRectangle(0.4f, 0.25f));
            window.DisplayTextPrompt = false;
            SeltaVel.Ui.Consoles.Segments.ScreenSegmentStandard segment = window.Screen.CreateStandardSegment(default(SeltaVel.Ui.Consoles.InsertPosition));
            segment.SpaceAbove = 30f;
            // The lambda returns the name "Stagger", and Quick.SliderNub binds the slider to the
            // matching entry of _focus.Data.
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithNub<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.SliderNub<StaggerData>(_focus.Data, (StaggerData x) => "Stagger", null));
            return window;
        }
    }
}
