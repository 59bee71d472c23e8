/*
 * Holds a boom block's explosion power and radius as integer settings, both starting at 0. Their
 * sliders run from 0 to 1000000 and from 0 to 1000 metres, in steps of 1.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public class BoomData : PrototypeSystem
	{
		[LocalSliderScraped(0, "###Modules_StandardExplosions_BoomBlock.Attribute_ExplosionPower", "Explosion power {0}", "", 0f, 1000000f, 1f)]
		public Var<int> ExplosionPower { get; set; } = new Var<int>(0);

		[LocalSliderScraped(1, "###Modules_StandardExplosions_BoomBlock.Attribute_ExplosionRadius", "Explosion radius {0}m", "", 0f, 1000f, 1f)]
		public Var<int> ExplosionRadius { get; set; } = new Var<int>(0);

		public BoomData(uint uniqueId) : base(uniqueId)
		{
		}
	}
}
