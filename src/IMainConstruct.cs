/*
 * Main construct contract that merges block, cast, overlap and tracking interfaces and adds
 * multiplayer, platform physics and connection rules. ChangeWhenSubConstructableAddedOrRepaired
 * takes the affected SubConstruct, and ReapplyAllColours takes no arguments.
 */
using SeltaVel.Common.Overlaps;
using SeltaVel.Ftd.Constructs.Connections;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.GridCasts.Interfaces;

public interface IMainConstruct : IMainConstructBlock, IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject, ITrackable, IAllConstruct
{
    void ReapplyAllColours();
    void ChangeWhenSubConstructableAddedOrRepaired(SubConstruct SC);
    MainMultiplayer MainMultiplayer { get; }
    IPlatformPhysics PlatformPhysics { get; }

    IConnectionRules ConnectionRules { get; }
}
