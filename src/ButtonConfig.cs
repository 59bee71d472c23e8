/*
 * Builds one tab of the controller window for a single button. The tab has two live read-outs,
 * inputs for the name and keyword, an RGB colour editor with a preview, and a shape drop-down.
 * Each input writes straight into the button's data package. The button's change actions on that
 * package then refresh its match list, enabled state, colour or shape.
 */
using System.Linq;
using SeltaVel.Ui.Consoles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;


/// <summary>
/// COntrols how the UI for each Controller button is displayed on the Controller Block
/// </summary>
public class ButtonConfig : SuperScreen<AcbControllerButton>
{
    protected string _panelName = string.Empty;

    protected DropDownMenuAlt<int> _dropDownMenu = new DropDownMenuAlt<int>();

    public static ILocFile _locFile;

    static ButtonConfig()
    {
        _locFile = Loc.GetFile("Control_ACBController_ButtonConfig");
    }

    /// <summary>
    /// The tab title comes from _panelName, which the name input refreshes, so renaming a button
    /// relabels its tab.
    /// </summary>
    public override Content Name
    {
        get { return new Content(_panelName, _locFile.Get("WindowTitle", "Specific button configuration")); }
    }

    public ButtonConfig(ConsoleWindow window, AcbControllerButton focus) : base(window, focus)
    {
        _panelName = focus.Name;
        _dropDownMenu.SetItems(ButtonShape.AllButtonShapesItems.ToArray());
    }
    public override void Build()
    {
        var segment = CreateStandardSegment();

        // Enabled here means IsConfigured, which is true when the keyword is non-empty. This
        // matches the state that UpdateKeyword enables.
        segment.AddInterpretter(new SubjectiveDisplay<AcbControllerButton>(_focus,
            M.m<AcbControllerButton>(I => I.IsConfigured ? _locFile.Get("Display_Enabled", "<color=lime>Enabled</color>"): _locFile.Get("Display_Disabled","<color=red>Disabled</color>")),
            M.m<AcbControllerButton>(new ToolTip(_locFile.Get("Display_Enabled_Tip", "Is the button activated or not?"), 200))));

        // The suffix picks the plural: 1 gives "1 ACB controlled", while 0 or 3 give "0 ACBs
        // controlled" and "3 ACBs controlled".
        segment.AddInterpretter(new SubjectiveDisplay<AcbControllerButton>(_focus,
            M.m<AcbControllerButton>(I => _locFile.Format("Display_NumberControlled", "{0} ACB{1} controlled", I.NbACBsToExecute.ToString(), (1 == I.NbACBsToExecute)? "" : "s")),
            M.m<AcbControllerButton>(new ToolTip(_locFile.Get("Tip_ThisAcbController","The number of ACBs controlled by this ACB Controller"), 200))));

        segment.AddInterpretter(new TextInput<AcbControllerButton>(
            _focus,
            M.m<AcbControllerButton>(I => I.Data.Name.Us),
            M.m<AcbControllerButton>(I => _locFile.Get("Input_Name","Name")),
            M.m<AcbControllerButton>(new ToolTip(_locFile.Get("Input_Name_Tip","The name of the button"), 200)),
            (I, s) =>
            {
                I.Data.Name.Us = s;
                // I.Name reads back Data.Name after the assignment, so the panel title uses
                // whatever value the change action left there.
                _panelName = I.Name;
            }));

        // Setting KeyWord fires the button's keyword change action. That action rescans the
        // construct's ACBs and enables or disables the button.
        segment.AddInterpretter(new TextInput<AcbControllerButton>(
            _focus,
            M.m<AcbControllerButton>(I => I.Data.KeyWord.Us),
            M.m<AcbControllerButton>(I => _locFile.Get("Input_Keyword","ACBs keyword")),
            M.m<AcbControllerButton>(new ToolTip(_locFile.Get("Button_Keyword_Tip","Pressing the button will execute the ACBs whose name contains the given text"), 200)),
            (I, s) =>
                I.Data.KeyWord.Us = s));

        ColorBuilder cb = new ColorBuilder(segment);
        cb.RgbAdjust(_focus.Data.Color, true);

        segment.AddInterpretter(new SubjectiveColorDisplay<AcbControllerButton>(_focus, M.m<AcbControllerButton>(_locFile.Get("Popup_ColorPreview", "Color preview")), M.m<AcbControllerButton>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip","The color of the button"), 200)), M.m<AcbControllerButton>(I => (Color)I.Data.Color)) {PrescribedHeight = new PixelSizing(60, Dimension.Y)});


        // An item shows as selected when its value equals the stored shape id. Choosing an item
        // stores that id, and the shape change action then swaps the button's shape.
        segment.AddInterpretter(new DropDown<AcbControllerButton, int>(_focus, _dropDownMenu, (I, i) => I.Data.ShapeId.Us == i, (I, i) => I.Data.ShapeId.Us = i));
    }
}
