/*
 * Shared abstract base that ties sail parts to the sail node, feeler and connection info types.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Planets.World;

public abstract class SailComponent : BlockComponent<SailNode, SailFeeler, SailConnectedTypeInfo>
{
    protected SailComponent()
    {
    }
}
