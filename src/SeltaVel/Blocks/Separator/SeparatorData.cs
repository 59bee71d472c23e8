/*
 * Holds the separator's settings: one flag, off by default, that chooses whether separated blocks
 * are deleted or left as repairable damage.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Blocks.Separator
{
	public class SeparatorData : PrototypeSystem
	{
		public SeparatorData(uint uniqueId) : base(uniqueId)
		{
		}

		[LocalVariableScraped(0U, "###Misc_Separator.Attribute_PermanentlyRemove", "Permanently remove", "Should we permanently remove the blocks we disconnect? Or just damage them so they can be repaired?")]
		public VarBool PermanentlyRemove { get; set; } = new VarBool(false);
	}
}
