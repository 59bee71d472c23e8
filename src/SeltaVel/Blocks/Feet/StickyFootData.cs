/*
 * Holds the two player-tunable settings for a sticky foot, both defaulting to 1. Clearance is
 * added to 0.6 to give the length of the foot's downward terrain ray. Stickiness is a linear
 * multiplier on every push force the foot requests.
 */
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Blocks.Feet
{
    /// <summary>
    /// The data used for the sticky foot.
    /// </summary>
    public class StickyFootData : PrototypeSystem
    {
        public static ILocFile _locFile = Loc.GetFile("Land_StickyFoot_Data");

        [LocalSliderScraped(2, "###Land_StickyFoot_Data.Attribute_Clearance", "Clearance", "The the length of the ray used to intersect with the terrain", 0, 5, 0.1f)]
        public Var<float> Clearance { get; set; } = new Var<float>(1);

        [LocalSliderScraped(4, "###Land_StickyFoot_Data.Attribute_Stickiness", "Stickiness {0}", "Adjust the stickiness of this foot", 0.1f, 100, 0.1f, 1)]
        public Var<float> Stickiness { get; set; } = new Var<float>(1);

        public StickyFootData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
