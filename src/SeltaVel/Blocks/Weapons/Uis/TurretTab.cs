/*
 * Builds the settings tab for a precision turret, titled with the turret's subconstruct index. A
 * rotation speed limit bar is always shown, holding a fraction that is displayed as a percent.
 * Sliders for idle azimuth and idle elevation follow, depending on the turret's Axes value, and
 * all of them write into TurretData.
 */
using SeltaVel.Common.Overlaps;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons.Uis
{
  public class TurretTab : SuperScreen<Turret360Precision>
  {
    public static ILocFile _locFile = Loc.GetFile("Weapons_TurretTab");

    public TurretTab(ConsoleWindow window, Turret360Precision focus)
      : base(window, focus)
    {
    }

    public override Content Name
    {
      get
      {
        var ilocFile = _locFile;
        var id = "Tab_TurretSettings";
        var defaultValue = "Turret Settings for turret #{0} ";
        var formatArgs = new object[1];
        // The title's {0} is the subconstruct's PersistentSubConstructIndex, so index 3 gives
        // "Turret Settings for turret #3 ".
        var subConstructIndex = ((SubConstruct) _focus.SubConstruct).PersistentSubConstructIndex;
        formatArgs[0] = subConstructIndex;
        var title = ilocFile.Format(id, defaultValue, formatArgs);
        var toolTip = new ToolTip(_locFile.Get("Tab_TurretSettings_Tip", "Settings specific to the turret cannon are here", true), 200f);
        return new Content(title, toolTip, "turret");
      }
    }

    public override void Build()
    {
      var screenSegmentStandard = CreateStandardSegment();
      screenSegmentStandard.SpaceAbove = 20f;
      // The bar runs from 0 to 100 in steps of 1 and shows 100 times the stored fraction, so a
      // stored 0.35 reads as 35%. Dragging it to 50 stores Rounding.R2 of 0.5.
      screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar<Turret360Precision>.Quick(_focus, 0.0f, 100f, 1f, M.m<Turret360Precision>(I => 100f * (float) I.TurretData.RotationSpeedLimitation), _locFile.Get("Bar_LimitationOf", "Limitation of the rotation speed {0}%", true), (I, f) => I.TurretData.RotationSpeedLimitation.Us = Rounding.R2(f * 0.01f), new ToolTip(_locFile.Get("Bar_LimitationOf_Tip", "Use this slider to limit the rotation speed of the turret", true), 200f)));
      // The azimuth slider runs from -180 to 180 degrees in steps of 0.1, centred on 0, and
      // appears for None or Azimuth. None therefore shows both idle sliders.
      if (AxesCount.None == _focus.Axes || AxesCount.Azimuth == _focus.Axes)
        screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Turret360Precision>.Quick(_focus, -180f, 180f, 0.1f, 0.0f, M.m<Turret360Precision>(I => I.TurretData.IdleAzimuth.Us), _locFile.Get("Bar_IdleAzimuth", "Idle azimuth {0} °", true), (I, f) => I.TurretData.IdleAzimuth.Us = f, new ToolTip(_locFile.Get("Bar_IdleAzimuth_Tip", "Set the azimuth at which this turret will return when idle", true), 200f)));
      // The elevation slider shows only when Axes is Elevation or None; for any other value
      // Build stops here.
      if (AxesCount.Elevation != _focus.Axes && AxesCount.None != _focus.Axes)
        return;
      screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Turret360Precision>.Quick(_focus, -89f, 89f, 0.1f, 0.0f, M.m<Turret360Precision>(I => (float) I.TurretData.IdleElevation), _locFile.Get("Bar_IdleElevation", "Idle elevation {0} °", true), (I, f) => I.TurretData.IdleElevation.Us = f, new ToolTip(_locFile.Get("Bar_IdleElevation_Tip", "Set the elevation at which this turret will return when idle", true), 200f)));
    }
  }
}
