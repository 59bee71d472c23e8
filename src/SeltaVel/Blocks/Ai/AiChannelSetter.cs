/*
 * Shows a console window that sets the wireless channel stored on a WirelessData focus. The
 * constructor fills a ten-item drop-down whose values 0 to 9 are channel numbers, with 0 labelled
 * "Off", and the caller's action text is worked into each tooltip. BuildInterface then lays out a
 * window titled with the given name, holding a prompt line and that drop-down. The drop-down reads
 * and writes the focus's Channel through two lambdas. Labels come from a localisation file that is
 * loaded once in the static constructor, before the first instance constructor runs.
 */
namespace SeltaVel.Blocks.Ai
{
    public class AiChannelSetter : SeltaVel.Ui.Consoles.ConsoleUi<WirelessData>
    {
        public AiChannelSetter(WirelessData focus, string name, string action) : base(focus)
        {
            this._name = name;
            this._action = action;
            // Array index and ObjectForAction match for every entry, so item n selects channel n.
            // The action is formatted into each tooltip; with action "fire", item 3 reads "Select
            // wireless channel 3 to fire on". To add a channel, raise the array size and append an
            // item with the next value.
            this._dropDownMenu.SetItems(new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>[10]{new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel0", "Off", true), ToolTip = _locFile.Format("Tip_Channel0_Tip", "Turn {0} off", new object[]{action}), ObjectForAction = 0}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel1", "Channel 1", true), ToolTip = _locFile.Format("DropDown_Channel1_Tip", "Select wireless channel 1 to {0} on", new object[]{action}), ObjectForAction = 1}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel2", "Channel 2", true), ToolTip = _locFile.Format("DropDown_Channel2_Tip", "Select wireless channel 2 to {0} on", new object[]{action}), ObjectForAction = 2}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel3", "Channel 3", true), ToolTip = _locFile.Format("DropDown_Channel3_Tip", "Select wireless channel 3 to {0} on", new object[]{action}), ObjectForAction = 3}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel4", "Channel 4", true), ToolTip = _locFile.Format("DropDown_Channel4_Tip", "Select wireless channel 4 to {0} on", new object[]{action}), ObjectForAction = 4}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel5", "Channel 5", true), ToolTip = _locFile.Format("DropDown_Channel5_Tip", "Select wireless channel 5 to {0} on", new object[]{action}), ObjectForAction = 5}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel6", "Channel 6", true), ToolTip = _locFile.Format("DropDown_Channel6_Tip", "Select wireless channel 6 to {0} on", new object[]{action}), ObjectForAction = 6}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel7", "Channel 7", true), ToolTip = _locFile.Format("DropDown_Channel7_Tip", "Select wireless channel 7 to {0} on", new object[]{action}), ObjectForAction = 7}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel8", "Channel 8", true), ToolTip = _locFile.Format("DropDown_Channel8_Tip", "Select wireless channel 8 to {0} on", new object[]{action}), ObjectForAction = 8}, new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAltItem<System.Int32>() {Name = _locFile.Get("DropDown_Channel9", "Channel 9", true), ToolTip = _locFile.Format("DropDown_Channel9_Tip", "Select wireless channel 9 to {0} on", new object[]{action}), ObjectForAction = 9}});
        }
        static AiChannelSetter()
        {
            // The static constructor runs before the first instance constructor, so _locFile is
            // set before the constructor above formats its labels.
            _locFile = SeltaVel.Localisation.Loc.GetFile("AI_ChannelSetter");
        }
        /// <summary>
        /// Each setter gets its own menu instance. The constructor fills it, and BuildInterface
        /// hands the same object to the DropDown interpretter.
        /// </summary>
        private readonly SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAlt<System.Int32> _dropDownMenu = new SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAlt<System.Int32>(UnityEngine.TextAnchor.MiddleCenter);
        private readonly System.String _name;
        private readonly System.String _action;
        /// <summary>
        /// The field is static and public, so every setter shares one file.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            base.GuiSettings.QGui = true;
        }
        protected override SeltaVel.Ui.Consoles.ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The title is the name passed to the constructor, not a localised string.
            SeltaVel.Ui.Consoles.ConsoleWindow window = this.NewWindow(0, this._name, new SeltaVel.Ui.Consoles.CentralRectangle(0.4f, 0.5f));
            window.DisplayTextPrompt = false;
            SeltaVel.Ui.Consoles.Segments.ScreenSegmentStandard segment = window.Screen.CreateStandardSegment(default(SeltaVel.Ui.Consoles.InsertPosition));
            segment.SpaceAbove = 40f;
            segment.SpaceBelow = 40f;
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Simple.StringDisplay>(SeltaVel.Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(AiChannelSetter._locFile.Format("Display_WirelessChannelToOn", "Pick a wireless channel to {0} on from the drop down list below.", new object[]{this._action})));
            // The first lambda marks an item as selected when the focus's Channel value equals the
            // item's number. The second writes the chosen number back into Channel. Both cast
            // Channel to Var<int> to reach Us.
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Simple.DropDown<WirelessData, System.Int32>>(new SeltaVel.Ui.Consoles.Interpretters.Simple.DropDown<WirelessData, System.Int32>(this._focus, this._dropDownMenu, (WirelessData I, System.Int32 i) => ((SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<System.Int32>)I.Channel).Us == i, (WirelessData I, System.Int32 i) => ((SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<System.Int32>)I.Channel).Us = i));
            return window;
        }
    }
}
