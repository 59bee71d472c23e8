/*
 * Unity version of the map generation choice: editor status comes from Application.isEditor, and
 * after the base bookkeeping Result either runs a full MapGenerator pass or passes over existing
 * terrain data.
 */
using SeltaVel.Ftd.Maps.Generation;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving.MapGenerationLogic
{
  public class FtdMapGenLogic : MapGenLogic
  {
    public override bool IsEditor => Application.isEditor;

    public override bool Result(bool fullGen, string id, string version)
    {
      base.Result(fullGen, id, version);
      if (fullGen)
      {
        MapGenerator mapGenerator = new MapGenerator();
        mapGenerator.GenerateMap();
      }
      else
        MapGenerator.PassOverExistingTerrainData();
      return fullGen;
    }
  }
}
