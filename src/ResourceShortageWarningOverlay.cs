/*
 * Draws floating text warnings above the player's visible forces while the fleet control menu or
 * the world map is open. Which warnings are shown depends on the force's supply group. Creator and
 * cargo forces get a label with their chain index and spare material, plus procurement, resource
 * zone or loading hints. User forces get low or no material warnings. A single instance is created
 * on first access and hooks itself to the GUI event. Each extra line of text is drawn 15 units
 * further along through the offset argument.
 */
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Core.Constants;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Rz.Transfer;
using SeltaVel.Ui.Layouts;
using SeltaVel.ScriptableObjects;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SupplyGroups = SeltaVel.Ftd.Rz.Transfer.SupplyGroups;

public class ResourceShortageWarningOverlay
{
  public static ILocFile _locFile;
  /// <summary>
  /// Only loaded when the game is running, but Disp reads its warning style on every call.
  /// </summary>
  private SO_OutOfPlayRepairs _s;
  private MGraphicOptions_Ftd _options;
  /// <summary>
  /// Created lazily by Instance; the constructor registers OnGui, so registration happens once per
  /// created instance.
  /// </summary>
  private static ResourceShortageWarningOverlay _instance = (ResourceShortageWarningOverlay) null;

  static ResourceShortageWarningOverlay() => ResourceShortageWarningOverlay._locFile = Loc.GetFile("Resources_Transfer_ShortageWarningOverlay");

  public static ResourceShortageWarningOverlay Instance
  {
    get
    {
      return ResourceShortageWarningOverlay._instance ?? (ResourceShortageWarningOverlay._instance = new ResourceShortageWarningOverlay());
    }
  }

  /// <summary>
  /// Private, so Instance is the only way to create it.
  /// </summary>
  private ResourceShortageWarningOverlay()
  {
    if (Get.IsInGame)
      this._s = LazyLoader.OutOfPlayRepairs.Get();
    this._options = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
    GameEvents.OnGui.RegWithEvent(new System.Action(this.OnGui), false);
  }

  private void OnGui()
  {
    // Fleet control is checked first, so when both menus are open the text uses game positions,
    // not map positions.
    if (FleetControlGUI.Instance.MenuActive)
      ResourceShortageWarningOverlay.Instance.DisplayAllInYourTeam(false);
    else if (((GuiAbstractBase) WorldMap.Instance).MenuActive)
      ResourceShortageWarningOverlay.Instance.DisplayAllInYourTeam(true);
  }

  private void DisplayAllInYourTeam(bool onMap)
  {
    // The whole overlay is switched off by this graphics option.
    if (!this._options.ViewSpecialResourceView)
      return;
    for (int index = 0; index < ForceManager.Instance.forces.Count; ++index)
    {
      Force force = ForceManager.Instance.forces[index];
      // Only forces of the player's own team that are currently visible get warnings.
      if (force.FactionId == GAME_STATE.MyTeam && force.IsVisible)
        this.Display(force, onMap);
    }
  }

  private void Display(Force f, bool onMap)
  {
    // Grows by lineSpacing after each drawn line so that the next line is offset from the previous
    // one.
    int offset = 0;
    int lineSpacing = 15;
    if (f.SupplyGroup == SupplyGroups.SupplyType.Creator)
    {
      // Spare material above 10 is shown in thousands. For example, 2500 becomes 2.5 and is passed
      // to ToLargeReadable before formatting.
      if ((double) f.ZENLELIX.SpareMaterial > 10.0)
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Format("String_CreatorK", "<color=green>creator</color> [<b>{0}</b>] ({1}k)", f.SupplyChainIndex, ((float) ((double) f.ZENLELIX.SpareMaterial / 1000.0)).ToLargeReadable()), offset);
      else
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Format("String_Creator", "<color=green>creator</color> [<b>{0}</b>]", f.SupplyChainIndex), offset);
      offset += lineSpacing;
      // A procurement setting above 20 percent adds a hint line.
      if (f.ZENLELIX.MaterialProcurement0To100 > 20)
      {
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Format("String_ProcurementTooHigh%", "procurement too high ({0}%)?", f.ZENLELIX.MaterialProcurement0To100), offset);
        offset += lineSpacing;
      }
      // Forces that have resource gatherers but are outside every resource zone get a hint. The
      // zone found is discarded.
      if ((double) f.ZENLELIX.ResourceGatherers > 0.0 && !StaticResourceZoneHelper.AmIInResourceZone(f.GetGamePositionOfForce(), out IResourceZone _, false))
      {
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Get("String_NotInAResourceZone", "not in a resource zone", true), offset);
      }
    }
    else if (f.SupplyGroup == SupplyGroups.SupplyType.Cargo)
    {
      if ((double) f.ZENLELIX.SpareMaterial > 10.0)
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Format("String_CargoK", "<color=magenta>cargo</color> [<b>{0}</b>] ({1}k)", f.SupplyChainIndex, ((float) ((double) f.ZENLELIX.SpareMaterial / 1000.0)).ToLargeReadable()), offset);
      else
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Format("String_Cargo", "<color=magenta>cargo</color> [<b>{0}</b>]", f.SupplyChainIndex), offset);
      offset += lineSpacing;
      // The loading and unloading flags are only shown while SpecialSupplyResultSetTime.Since is
      // under 1.25. Both lines can appear at once.
      if ((double) f.SpecialSupplyResultSetTime.Since < 1.25)
      {
        if (f.SpecialSupplyResultFlag.HasAFlagNoGarbage(SpecialSupplyResultFlag.BeingFilledToMax))
        {
          this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Get("String_Lower/EqualIndexBase", "-filling up at lower/equal index base-", true), offset);
          offset += lineSpacing;
        }
        if (f.SpecialSupplyResultFlag.HasAFlagNoGarbage(SpecialSupplyResultFlag.FillingCreatorToMax))
        {
          this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Get("String_HigherIndexBase", "-unloading into higher index base-", true), offset);
          offset += lineSpacing;
        }
      }
      if (f.ZENLELIX.MaterialProcurement0To100 > 20)
      {
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Format("String_ProcurementTooHigh%", "procurement too high ({0}%)?", f.ZENLELIX.MaterialProcurement0To100), offset);
      }
    }
    else
    {
      // Forces outside the three handled groups, and user forces with zero or negative material
      // capacity, show nothing.
      if (f.SupplyGroup != SupplyGroups.SupplyType.User || f.ZENLELIX.MaterialCapacity <= 0.0)
        return;
      // A fraction below 0.01 shows "no mats", and a fraction from 0.01 up to 0.1 shows "low
      // mats". For example, 0.05 warns "low mats" and 0.2 shows nothing.
      if ((double) f.ZENLELIX.MaterialFraction < 0.00999999977648258)
      {
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Get("String_NoMats", "no mats", true), offset);
      }
      else
      {
        if ((double) f.ZENLELIX.MaterialFraction >= 0.100000001490116)
          return;
        this.Disp(f, onMap, ResourceShortageWarningOverlay._locFile.Get("String_LowMats", "low mats", true), offset);
      }
    }
  }

  /// <summary>
  /// Draws at the force's game position. The int line offset is passed on as a float.
  /// </summary>
  private void Disp(Force f, bool onMap, string text, int extraRotation = 0)
  {
    this.Disp(f.GetGamePositionOfForce(), onMap, text, (float) extraRotation);
  }

  private void Disp(Vector3 p, bool onMap, string text, float extraRotation)
  {
    // On the world map, the game position is converted to its place on the map before drawing.
    if (onMap)
      p = MapToWorld.GameToGameOnMap(p);
    // A RotatedUi is created and disposed for each single piece of text.
    using (RotatedUi rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
      rotatedUi.MouseRotatedTextOnPosition(p, text, this._s.STYLE_LowResourceWarning, extraRotation);
  }
}
