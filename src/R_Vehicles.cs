/*
 * Holds three static loaders for vehicle-related assets under the R_Vehicles path, shared by every
 * caller. They are not readonly, so reassigning one changes it for the whole game.
 */
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.PlayerProfiles;
using SeltaVel.GridCasts;


public class R_Vehicles
{
    public static ComponentLoader<AiNodeReference> AiNodeMultiplayerReference = new ComponentLoader<AiNodeReference>("R_Vehicles/AiNodeMultiplayerReference");

    public static GameObjectLoader DesignViewer = new GameObjectLoader("R_Vehicles/DesignViewer");

    public static GameObjectLoader DamageParticleSystem = new GameObjectLoader("R_Vehicles/DamageParticleSystem");
}
