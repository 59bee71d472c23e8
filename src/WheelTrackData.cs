/*
 * Prototype data holding one long track identifier, starting at 0 and exposed as an unnamed
 * variable.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class WheelTrackData : PrototypeSystem
{
    [Variable(iWeight: 0, name: "", description: "")]
    public Var<long> TrackId { get; set; } = new Var<long>(0);
    
    public WheelTrackData(uint localId)
         : base(localId)
    {
    }
}
