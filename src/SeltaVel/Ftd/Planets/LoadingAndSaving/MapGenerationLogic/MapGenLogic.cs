/*
 * Decides whether a planet map has to be fully generated or its existing terrain reused. The
 * choice depends on whether the caller is starting the game, whether the code runs in the editor,
 * and whether the options already record this planet id and version as loaded. Every branch ends
 * in Result, which subclasses override to act on the choice; the base Result marks a full
 * generation for saving.
 */
using SeltaVel.Core.Logger;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving.MapGenerationLogic
{
  public abstract class MapGenLogic
  {
    public abstract bool IsEditor { get; }

    /// <summary>
    /// Outcomes: outside the editor, the game starter never does a full generation, but it still
    /// marks the map as generated for saving. In every other case a full generation happens only
    /// when the options do not already show the id and version as loaded.
    /// </summary>
    public bool Run(bool isGameStarter, string planetGuid, string planetVersion)
    {
      if (isGameStarter)
      {
        if (this.IsEditor)
        {
          if (OmnipresentOptionsManager.Instance.Options.IsThisMapDefinitelyLoaded(planetGuid, planetVersion))
            return this.Result(false, planetGuid, planetVersion);
          AdvLogger.LogEvent("Generated a map (editor & game starter)", LogOptions._AlertDevInGame);
          return this.Result(true, planetGuid, planetVersion);
        }
        OmnipresentOptionsManager.Instance.MapGeneratedPleaseSave(planetGuid, planetVersion);
        return this.Result(false, planetGuid, planetVersion);
      }
      if (this.IsEditor)
      {
        if (OmnipresentOptionsManager.Instance.Options.IsThisMapDefinitelyLoaded(planetGuid, planetVersion))
          return this.Result(false, planetGuid, planetVersion);
        AdvLogger.LogEvent("Generated a map (editor mid game)", LogOptions.None);
        return this.Result(true, planetGuid, planetVersion);
      }
      if (OmnipresentOptionsManager.Instance.Options.IsThisMapDefinitelyLoaded(planetGuid, planetVersion))
        return this.Result(false, planetGuid, planetVersion);
      // A full generation in a standalone game mid-play is logged as an error and alerts
      // developers in game. The editor mid-game case is only logged as an event.
      AdvLogger.LogError("Generated a map (standalone mid game)", LogOptions._AlertDevInGame);
      return this.Result(true, planetGuid, planetVersion);
    }

    /// <summary>
    /// Records the map for saving only on a full generation, and returns the flag unchanged.
    /// </summary>
    public virtual bool Result(bool fullGen, string id, string version)
    {
      if (fullGen)
        OmnipresentOptionsManager.Instance.MapGeneratedPleaseSave(id, version);
      return fullGen;
    }
  }
}
