namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Why the change callback of a variable is being called.
	/// </summary>
	public enum ChangeFunctionCallType
	{
		Change,
		Value,
		FirstTime,
		StartOfLevel,
		Load,
		loading,
		Deserialise,
		Networked,
		Interface,
		uiInteractionComplete,
		DialogueClosedTheChange,
		External,
		Internal,
		InternalForce,
		Triggered,
		TriggeredChaining,
		OnCopy,
		OnPasteNoOverwrite
	}
}
