/*
 * Persisted PID settings holding only the axis type, which starts as None until set.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;

public class AiPidData : PrototypeSystem
{
	[LocalVariableScraped(0u, "###AI_PID.Attribute_PidType", "PID type", "")]
	public Var<PidType> Type { get; set; } = new Var<PidType>(PidType.None);

	public AiPidData(uint uniqueId) : base(uniqueId)
	{
	}
}
