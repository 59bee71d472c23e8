/*
 * Holds serialisable beam appearance settings: a colour that starts black and a width factor that
 * starts at 1, edited by a slider running from 0.1 to 10.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

namespace SeltaVel.Ftd.Factories
{
    public class LaserColorData : PrototypeSystem
    {
        [VariableAttribute(0, "", "")]
        public VarColor Color {get; set;} = new VarColor(UnityEngine.Color.black);

        [LocalSliderScraped(1, "###Laser_Colorer.Attribute_BeamSize", "Laser beam size {0}", "Width factor of the laser beam", 0.1f, 10f, 0.01f)]
        public VarFloatClamp WidthFactor {get; set;} = new VarFloatClamp(1f, 0.1f, 10f, NoLimitMode.NoUpperLimit);

        public LaserColorData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
