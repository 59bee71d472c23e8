/*
 * Holds a two-dimensional float array that stays null until code assigns it.
 */
namespace SeltaVel.ScriptableObjects
{
    using UnityEngine;

    public class SO_MapHeightmap : ScriptableObject
    {
        /// <summary>
        /// Unity does not serialize multidimensional arrays, so this grid is not saved with the
        /// asset.
        /// </summary>
        public float[,] heightmap = null;
    }
}
