/*
 * Records one fog-of-war tile's visibility as two independent flags, which TileState folds into
 * one state: Visible wins over Explored, and Explored wins over Hidden; IsHidden is true exactly
 * when TileState is Hidden.
 */
namespace SeltaVel.Ftd.Planets.Instances.Fow
{
    /// <summary>
    /// Class holding tile info
    /// </summary>
    public class FoWTileInfo
    {
        public float SeenLightValue = 0f;

        public FoWTileInfo()
        {
            SeenLightValue = 0f;
        }

        public bool IsVisible { get; set; }

        public bool IsExplored { get; set; }

        public bool IsHidden
        {
            get
            {
                return !IsExplored && !IsVisible;
            }
        }

        public FoWTileState TileState
        {
            get
            {
                if (IsVisible)
                    return FoWTileState.Visible;

                return IsExplored
                    ? FoWTileState.Explored
                    : FoWTileState.Hidden;
            }
        }
    }
}
