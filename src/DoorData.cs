/*
 * Holds the door's one setting, IsClosed, which starts true and is read and toggled by MovingDoor.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;

public class DoorData : PrototypeSystem
{
	[VariableModifier(SaveModifier.None, true, true)]
	[LocalVariableScraped(0U, "###Decor_BulkheadDoor.Attribute_IsClosed", "Is closed?", "Is the door closed?")]
	public Var<bool> IsClosed { get; set; } = new Var<bool>(true);

	public DoorData(uint uniqueId) : base(uniqueId)
	{
	}
}
