/*
 * Backs the planet loader window. A file browser over the combined planet folder tracks the
 * selected planet file, and the button text reflects that selection. Pressing load plays a failure
 * sound when nothing is selected; otherwise it runs Load, which loads the planet with its header
 * and all content and makes it current. Load then reports the result in a popup and logs the boot
 * profiler results.
 */
using System;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving.Uis
{
  public class PlanetLoad
  {
    public static ILocFile _locFile = Loc.GetFile("Planets_LoadingAndSaving_PlanetLoad");

    /// <summary>
    /// File browser whose CurrentData is the selected planet file, or null. The button text, the
    /// load action and the window's details panel all read it.
    /// </summary>
    public TreeSelectorGuiElement<PlanetFile, PlanetFolder> TreeSelector;

    /// <summary>
    /// Selection changes are routed to OnUpdate, which does nothing here, so subclasses can react
    /// to a new selection.
    /// </summary>
    public PlanetLoad()
    {
      this.TreeSelector = FtdGuiUtils.GetFileBrowserFor(GameFolders.GetCombinedPlanetFolder());
      this.TreeSelector.ScaleTheUi = false;
      this.TreeSelector.SetOnSelectionChangedCallback(new Action<PlanetFile>(this.OnUpdate));
    }

    protected virtual void OnUpdate(PlanetFile obj)
    {
    }

    /// <summary>
    /// Example: with the default text, a selected file named Alpha gives "Load
    /// &lt;color=cyan&gt;Alpha&lt;/color&gt;". With no selection the text asks the user to select a
    /// planet.
    /// </summary>
    public string GetLoadResult()
    {
      if (this.TreeSelector.CurrentData != null)
        return PlanetLoad._locFile.Format("Return_Load", "Load <color=cyan>{0}</color>", this.TreeSelector.CurrentData.Name);
      return PlanetLoad._locFile.Get("Return_SelectAPlanet", "Select a planet", true);
    }

    public void LoadPressed()
    {
      if (this.TreeSelector.CurrentData == null)
        GUISoundManager.GetSingleton().PlayFailure();
      else
        this.Load(this.TreeSelector.CurrentData);
    }

    protected virtual void Load(PlanetFile file)
    {
      // Any exception during loading is caught; a failed load shows a failure popup and logs the
      // exception instead of the profiler results.
      try
      {
        // Clearing the profiler first means the logged results cover only this load.
        BootProfiler.Clear();
        Planet thePlanet = file.LoadPlanetWithHeader();
        thePlanet.Load(ThingsToLoad.All);
        PlanetLoader.UseThisPlanet(thePlanet, false);
        GuiPopUp.Instance.Add((IPopup) new PopupInfo(PlanetLoad._locFile.Get("Popup_PlanetLoadedSuccessfully", "Planet loaded successfully", true), PlanetLoad._locFile.Format("Popup_PlanetLoadedSuccessfully_Tip", "Your planet ({0}) was successfully loaded.", thePlanet.File.Header.Name)));
        AdvLogger.LogInfo(" -------------------------------------- planet load profiler results -------------------------------------- \n" + BootProfiler.ListAll(), LogOptions.None);
      }
      catch (Exception ex)
      {
        AdvLogger.LogInfo("Planet load failed: " + ex, LogOptions.None);
        GuiPopUp.Instance.Add((IPopup) new PopupInfo(PlanetLoad._locFile.Get("Popup_PlanetLoadFailed", "Planet load failed", true), PlanetLoad._locFile.Format("Popup_PlanetLoadFailed_Tip", "Your planet ({0}) could not be loaded.", file.Name)));
      }
    }
  }
}
