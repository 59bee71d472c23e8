// Replacement for the framework's VariableControllerType (whose gains a variable controller runs on), written from its callers.
namespace SeltaVel.Core.Control
{
	public enum VariableControllerType
	{
		/// <summary>The controller's own gains.</summary>
		Internal,

		/// <summary>Gains loaded from outside (such as an AI's PID block).</summary>
		External
	}
}
