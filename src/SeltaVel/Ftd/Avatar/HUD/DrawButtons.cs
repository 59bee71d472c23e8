/*
 * Lays out the avatar HUD button bar on each GUI pass, choosing between a normal layout and a
 * build-mode layout. Each layout is built from rows, each opened with CreateLine and closed with
 * EndLine inside a CreateArea/EndArea pair, so the calls must stay balanced and in order. The
 * normal button set also gets its LateUpdate forwarded here, and it supplies the stored-interfaces
 * row inside build mode.
 */
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.HUD.Buttons;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD;

public class DrawButtons
{
    private readonly BuildButtons _buildButtons;

    private readonly NormalButtons _normalButtons;

    public DrawButtons()
    {
        _buildButtons = new BuildButtons();
        _normalButtons = new NormalButtons();
    }

    /// <summary>
    /// Rows run from top to bottom: the main control row, detection lines, damage display and
    /// stored interfaces. The special-mode, path, detection-line and stored-interface entries are
    /// drawn only when the mouse cursor option is on. Commodities, pause, repair, build and damage
    /// always appear. OnGuiGeneral runs after the area is closed.
    /// </summary>
    public void DrawAllOutsideBuildMode(bool repairsOn)
    {
        FtdKeyMap module = ProfileManager.Instance.GetModule<FtdKeyMap>();
        bool showMouseCursor = StaticOptionsManager.ShowMouseCursor;
        _normalButtons.CreateArea();
        _normalButtons.CreateLine();
        if (showMouseCursor)
        {
            _normalButtons.SpecialModeButton();
        }
        if (showMouseCursor)
        {
            _normalButtons.PathButton();
        }
        _normalButtons.CommoditiesButton();
        _normalButtons.PauseButton();
        _normalButtons.RepairButton(repairsOn);
        _normalButtons.BuildButton();
        _normalButtons.EndLine();
        if (showMouseCursor)
        {
            _normalButtons.CreateLine();
            _normalButtons.DetectionLinesButton();
            _normalButtons.EndLine();
        }
        _normalButtons.CreateLine();
        _normalButtons.DamageDisplay();
        _normalButtons.EndLine();
        if (showMouseCursor)
        {
            _normalButtons.CreateLine();
            _normalButtons.StoredInterfaces();
            _normalButtons.EndLine();
        }
        _normalButtons.EndArea();
        _normalButtons.OnGuiGeneral();
    }

    public void LateUpdate()
    {
        _normalButtons.LateUpdate();
    }

    /// <summary>
    /// Draws nothing when there is no build mode or when the mouse cursor option is off.
    /// </summary>
    public void DrawInsideBuildMode(cBuild buildMode)
    {
        if (buildMode == null)
        {
            return;
        }
        if (StaticOptionsManager.ShowMouseCursor)
        {
            _buildButtons.CreateArea(buildMode);
            _buildButtons.CreateLine();
            _buildButtons.InventoryButton();
            _buildButtons.FreezeButton();
            _buildButtons.ShrinkButton();
            _buildButtons.Mirror();
            _buildButtons.Swap();
            _buildButtons.PrefabMode();
            _buildButtons.SubObjectMode();
            _buildButtons.AnnotationButton();
            _buildButtons.AiHotlink();
            _buildButtons.EndLine();
            _buildButtons.CreateLine();
            _buildButtons.Colors();
            _buildButtons.EndLine();
            _buildButtons.CreateLine();
            _buildButtons.Views();
            _buildButtons.EndLine();
            _buildButtons.CreateLine();
            _buildButtons.DetectionRanges();
            _buildButtons.EndLine();
            _buildButtons.CreateLine();
            _buildButtons.SubObjectSelectionButtons();
            _buildButtons.EndLine();
            // This row comes from the normal button set but sits inside the build area, so it has
            // to come before EndArea.
            _normalButtons.CreateLine();
            _normalButtons.StoredInterfaces();
            _normalButtons.EndLine();
            _buildButtons.EndArea();
        }
    }
}
