/*
 * Builds the wing's console window: a centred slider for the wing's own LiftFactor, buttons that
 * run WingCommon's SpreadToNeighbours and SpreadToConstruct on the focused wing, and a percent
 * slider for the LiftFactor in the main construct's settings data.
 */
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Constructs.Modules.All.Wings
{
  public class WingUi : ConsoleUi<IWing>
  {
    public static ILocFile _locFile = Localisation.Loc.GetFile("ControlSurface_WingUI");

    public WingUi( IWing focus )
      : base( focus )
    {
    }

    protected override ConsoleWindow BuildInterface( string suggestedName = "" )
    {
      var ConsoleWindow = NewWindow( 0, WingUi._locFile.Get( "WindowTitle", "Wing" ), new CentralRectangle( 0.4f, 0.1f ) );
      ConsoleWindow.DisplayTextPrompt = false;
      var standard = ConsoleWindow.Screen.CreateStandardSegment();
      standard.SpaceAbove = 15f;
      // Bound by the property name "LiftFactor" on the wing's Common, so renaming that property
      // breaks this slider.
      standard.AddInterpretter( Quick.SliderFromMiddle(
        this._focus.Common,
        x => "LiftFactor", null ) );
      var horizontal = ConsoleWindow.Screen.CreateStandardHorizontalSegment();
      horizontal.AddInterpretter( Button.Quick( WingUi._locFile.Get( "Button_Spread", "Spread to neighbours" ),
        ( ToolTip ) WingUi._locFile.Get( "Button_Spread_Tip",
          "spread to neighbour wings that face the same direction" ),
        new System.Action( this._focus.Common.SpreadToNeighbours ) ) );
      horizontal.AddInterpretter( Button.Quick( WingUi._locFile.Get( "Button_Apply", "Apply to construct" ),
        ( ToolTip ) WingUi._locFile.Get( "Button_Apply_Tip",
          "spread to wings on the same (sub)construct that face the same direction" ),
        new System.Action( this._focus.Common.SpreadToConstruct ) ) );
      ConsoleWindow.Screen.CreateSpace();
      var standardSegment = ConsoleWindow.Screen.CreateStandardSegment();
      standardSegment.SpaceBelow = 15f;
      // Taken from the main construct even when the wing sits on a subconstruct, so this slider
      // changes the setting shared across the whole vehicle.
      var settings = ( MainConstructSettings ) this._focus.MainConstruct.SettingsRestricted;
      standardSegment.AddInterpretter(
        Quick.SliderPercent( settings.Data,
          x => "LiftFactor" ) );
      return ConsoleWindow;
    }
  }
}
