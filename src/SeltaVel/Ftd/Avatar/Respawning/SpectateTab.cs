/*
 * Builds the Spectate tab for a dead avatar: a header, a line naming the player's current
 * camera-rotate key bindings, and a table of 40 toggles, one per spectate slot. Each toggle reads
 * its name, selection and existence from the avatar's SpectatePoints on every draw, so the table
 * follows the collection without being rebuilt. Points past index 39 get no slot.
 */
using SeltaVel.Ftd.Avatar.Respawning;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class SpectateTab : SuperScreen<DeadAvatar>
{
    public static ILocFile _locFile = Loc.GetFile("Avatar_SpectateTab");

    public SpectateTab(ConsoleWindow window, DeadAvatar focus) : base(window, focus)
    {
        Name = new Content(_locFile.Get("Section_Spectate", "Spectate"), new ToolTip(_locFile.Get("Section_Spectate_Tip", "Spectate the battle")));
    }

    public override void Build()
    {
        CreateHeader(_locFile.Get("Header_SpectatingOptions", "Spectating options"));
        FtdKeyMap module = ProfileManager.Instance.GetModule<FtdKeyMap>();
        CreateStandardSegment().AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_Hold", "Hold <<{0}>> (or {1}) to rotate the camera and use <<mouse wheel>> to zoom in and out", module.GetKeyDef(KeyInputsFtd.CameraRotate).ToString(false), module.GetKeyDef(KeyInputsFtd.CameraRotateWithMouse).ToString(false))));
        ScreenSegmentTable screenSegmentTable = CreateTableSegment(2, 20);
        screenSegmentTable.SqueezeTable = false;
        // iii is copied per iteration because a for-loop variable is shared by all closures;
        // without the copy every toggle's display check would test index 40.
        for (int i = 0; i < 40; i++)
        {
            int iii = i;
            SubjectiveToggle<int> subjectiveToggle = screenSegmentTable.AddInterpretter(new SubjectiveToggle<int>(iii, M.m<int>(NameFromIndex), null, SpectatePointSelected, null, IsSelectedPoint));
            subjectiveToggle.FadeOut = M.m<int>(DoesNotExistPointFromIndex);
            subjectiveToggle.SetConditionalDisplayFunction(() => _focus.SpectatePoints.Exists(iii));
        }

        string NameFromIndex(int I)
        {
            return _focus.SpectatePoints.Name(I);
        }

        // The bool argument is ignored; picking a slot always forwards its index to the avatar.
        void SpectatePointSelected(int I, bool b)
        {
            _focus.SpectatePointSelected(I);
        }

        bool IsSelectedPoint(int I)
        {
            return _focus.SpectatePoints.SelectedIndex == I;
        }

        bool DoesNotExistPointFromIndex(int I)
        {
            return !_focus.SpectatePoints.Exists(I);
        }
    }
}
