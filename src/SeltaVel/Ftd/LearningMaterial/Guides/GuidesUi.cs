/*
 * Builds a console window that lists every configured build guide as a button in a table. Each
 * button shows the guide's display name, with its description as a tooltip up to 200 wide.
 * Clicking a button opens a GuideUi for that definition. The window title comes from the
 * localisation file loaded once in the static constructor.
 */
#region

using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Modding.Types.BuildGuides;

#endregion

namespace SeltaVel.Ftd.LearningMaterial.Guides
{
    public class GuidesUi : ConsoleUi<AllGuides>
    {
        public static ILocFile _locFile;

        static GuidesUi()
        {
            _locFile = Loc.GetFile("KnowledgeBase_GuidesUI");
        }

        public GuidesUi(AllGuides all) : base(all)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow screen = NewWindow(0, _locFile.Get("WindowTitle", "All build guides"), WindowSizing.GetCentralSmall());
            screen.DisplayTextPrompt = false;
            screen.DisplayStoreForLaterButton = true;

            ScreenSegmentTable  table = screen.Screen.CreateTableSegment(4, 20);
            table.SqueezeTable = false;
            table.SpaceAbove = 40;

            foreach (BuildGuideDefinition Var_item in _focus.AllTheGuides)
            {
                table.AddInterpretter(SubjectiveButton<BuildGuideDefinition>.Quick(Var_item, Var_item.DisplayName.ToString(),
                    new ToolTip(Var_item.Description.ToString(), maxWidth: 200.0f), I =>
                    {
                        // The callback receives the clicked button's definition and opens a new
                        // guide window for it.
                        new GuideUi(I).ActivateGui();
                    }));
            }

            return screen;
        }
    }
}
