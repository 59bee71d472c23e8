using UnityEngine;
using SeltaVel.Core.ResourceAccess;

/// <summary>
/// The R terrain class stores references to the unity objects required by the terrain system in 
/// the game.
/// </summary>
 
public class R_Terrain
{
    /// <summary>
    /// The second argument matches the other material loaders that pass true.
    /// </summary>
    public static MaterialLoader TerrainMaterial = new MaterialLoader("R_Terrain/TerrainMaterial", true);
}
