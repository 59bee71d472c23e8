/*
 * Prototype settings system for drive wheels that adds nothing beyond its base.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

public class DriveWheelSet : PrototypeSystem
{    
    public DriveWheelSet(uint localId)
         : base(localId)
    {
    }
}
