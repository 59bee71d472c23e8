/*
 * Map editor variant of planet loading: it destroys every existing construct, loads the chosen
 * file with all content and makes it the current planet. It then shows a popup and picks one
 * instance to edit. The first instance of the first non-empty group is chosen, checking campaigns,
 * designers, missions and multiplayer maps in that order. That instance's territory is bound to
 * the world's board layout, and the instance becomes InstanceSpecification.i.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving.Uis
{
  public class MapEditorPlanetLoad : PlanetLoad
  {
    public static ILocFile _locFile = Loc.GetFile("Planets_LoadingAndSaving_MapEditorPlanetLoad");

    protected override void Load(PlanetFile file)
    {
      // The constructables are copied into a list first, so the loop does not enumerate the live
      // collection while constructs are being destroyed.
      List<MainConstruct> list = new List<MainConstruct>((IEnumerable<MainConstruct>) StaticConstructablesManager.constructables);
      list.ForEach((System.Action<MainConstruct>) (t => t.DestroyCompletely(DestroyReason.Wiped, true)));
      Planet thePlanet = file.LoadPlanetWithHeader();
      thePlanet.Load(ThingsToLoad.All);
      PlanetLoader.UseThisPlanet(thePlanet, false);
      GuiPopUp.Instance.Add((IPopup) new PopupInfo(MapEditorPlanetLoad._locFile.Get("Popup_PlanetLoaded", "Planet Loaded", true), MapEditorPlanetLoad._locFile.Get("Popup_PlanetLoaded_Tip", "Planet loaded successfully", true)));
      // Example: a planet with no campaigns and two designers binds and selects
      // Designers.Instances[0]. Missions and multiplayer maps are not checked in that case.
      if (Planet.i.Campaigns.InstanceCount > 0)
      {
        Planet.i.Campaigns.Instances[0].Territory.AssignToMapBoardSection(Ftd.Planets.World.WorldSpecification.i.BoardLayout);
        Instances.InstanceSpecification.i = Planet.i.Campaigns.Instances[0];
      }
      else if (Planet.i.Designers.InstanceCount > 0)
      {
        Planet.i.Designers.Instances[0].Territory.AssignToMapBoardSection(Ftd.Planets.World.WorldSpecification.i.BoardLayout);
        Instances.InstanceSpecification.i = Planet.i.Designers.Instances[0];
      }
      else if (Planet.i.Missions.InstanceCount > 0)
      {
        Planet.i.Missions.Instances[0].Territory.AssignToMapBoardSection(Ftd.Planets.World.WorldSpecification.i.BoardLayout);
        Instances.InstanceSpecification.i = Planet.i.Missions.Instances[0];
      }
      else
      {
        // When every group is empty, no territory is bound and InstanceSpecification.i keeps its
        // previous value.
        if (Planet.i.MultiplayerMaps.InstanceCount <= 0)
          return;
        Planet.i.MultiplayerMaps.Instances[0].Territory.AssignToMapBoardSection(Ftd.Planets.World.WorldSpecification.i.BoardLayout);
        Instances.InstanceSpecification.i = Planet.i.MultiplayerMaps.Instances[0];
      }
    }
  }
}
