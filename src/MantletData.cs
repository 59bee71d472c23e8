/*
 * Prototype settings for a mantlet, holding a single colour index.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;

public class MantletData : PrototypeSystem
{
    /// <summary>
    /// Colour index, 0 until set; AdvCannonBarrel paints the mantlet sub-mesh with it.
    /// </summary>
    [LocalVariableScraped(0u, "###APS_CannonBarrel.Attribute_MantletColour", "Mantlet colour", "The colour of the submesh")]
    public Var<int> MantletColor { get; set; } = new Var<int>(0);

    public MantletData(uint uniqueId) : base(uniqueId)
    {

    }
}
