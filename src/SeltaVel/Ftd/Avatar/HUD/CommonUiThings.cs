/*
 * Holds shared HUD state for two overlays, a heat-sensor detection view and an AI path viewer,
 * kept in static fields so every caller sees the same instances. Constructing any instance creates
 * both viewers the first time only. DisplayModalities reads DetectionView.ViewType, so it needs an
 * instance to have been built first. On each GUI pass it draws a toggle for the detection-line
 * overlay and, while that is on, one button per detection type, all switching a single active view
 * type.
 */
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ui.Elements;

namespace SeltaVel.Ftd.Avatar.HUD;

internal class CommonUiThings
{
    public static AiViewerUi PathViewer;

    public static bool DisplayingPaths = false;

    public static bool DisplayingDetectionLines = false;

    public static HeatSensorUi DetectionView;

    /// <summary>
    /// Guards the constructor so later instances keep the first viewers instead of replacing them.
    /// </summary>
    private static bool _setup = false;

    public CommonUiThings()
    {
        if (!_setup)
        {
            DetectionView = new HeatSensorUi();
            PathViewer = new AiViewerUi();
            _setup = true;
        }
    }

    /// <summary>
    /// The master toggle flips on any input other than None, while the per-type buttons react only
    /// to a left click. Each type button sets its own type, or sets None if that type was already
    /// active, so at most one type is shown. With Heat active, clicking Sonar gives Sonar, and
    /// clicking IR instead gives None. The buttons are checked in order, each against the value
    /// left by the earlier ones in the same pass.
    /// </summary>
    public static void DisplayModalities()
    {
        if (FtdUiDefs.DetectionLines.SetSelected(DisplayingDetectionLines).DisplayButton() != InputType.None)
        {
            DisplayingDetectionLines = !DisplayingDetectionLines;
        }
        if (DisplayingDetectionLines)
        {
            if (FtdUiDefs.DET_VISIBLE.SetSelected(DetectionView.ViewType == DetectionViewType.Visible).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType == DetectionViewType.Visible) ? DetectionViewType.None : DetectionViewType.Visible);
            }
            if (FtdUiDefs.DET_IR.SetSelected(DetectionView.ViewType == DetectionViewType.Heat).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType != DetectionViewType.Heat) ? DetectionViewType.Heat : DetectionViewType.None);
            }
            if (FtdUiDefs.DET_SONAR.SetSelected(DetectionView.ViewType == DetectionViewType.Sonar).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType == DetectionViewType.Sonar) ? DetectionViewType.None : DetectionViewType.Sonar);
            }
            if (FtdUiDefs.DET_PASSIVE_SONAR.SetSelected(DetectionView.ViewType == DetectionViewType.PassiveSonar).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType == DetectionViewType.PassiveSonar) ? DetectionViewType.None : DetectionViewType.PassiveSonar);
            }
            if (FtdUiDefs.DET_RADAR.SetSelected(DetectionView.ViewType == DetectionViewType.Radar).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType == DetectionViewType.Radar) ? DetectionViewType.None : DetectionViewType.Radar);
            }
            if (FtdUiDefs.DET_PASSIVE_RADAR.SetSelected(DetectionView.ViewType == DetectionViewType.PassiveRadar).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType == DetectionViewType.PassiveRadar) ? DetectionViewType.None : DetectionViewType.PassiveRadar);
            }
            if (FtdUiDefs.DET_WIRELESS.SetSelected(DetectionView.ViewType == DetectionViewType.Equipment).DisplayButton() == InputType.Left)
            {
                DetectionView.ViewType = ((DetectionView.ViewType == DetectionViewType.Equipment) ? DetectionViewType.None : DetectionViewType.Equipment);
            }
        }
    }
}
