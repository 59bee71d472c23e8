/*
 * Holds the simple laser's serialisable state. Laser watches the Firing flag to start and stop its
 * beam, and applies the colour, green by default, to its beam component.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ftd.Factories
{
public class LaserData : PrototypeSystem
{
    
    [VariableAttribute(1, "", "")]
    [VariableModifier(SaveModifier.CloudException, false, true)]
    public VarBool Firing {get; set;} = new VarBool(false);

    [LocalVariableScraped(0, "###SimpleWeapons_Laser.Attribute_Colour", "The colour", "The colour of the beam")]
    public VarColor Color {get; set;} = new VarColor(new UnityEngine.Color(0f, 1f, 0.13f, 1f));

    public LaserData(uint uniqueId) : base(uniqueId)
    {
    }
}
}
