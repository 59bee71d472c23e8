/*
 * Holds the serialised repair setting for a construct: a single flag, defaulting to true, for
 * whether it may repair other vehicles.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Repairs
{
	
	public class RepairsData : PrototypeSystem
	{
		[LocalVariableScraped(0U, "###Modules_MainConstructRepairs.Attribute_Allowed", "Am I allowed to repair others", "")]
		public Var<bool> AmIAllowedToRepairOthers { get; set; } = new Var<bool>(true);
		
		public RepairsData(uint uniqueId) : base(uniqueId)
		{
		}
	}
}
