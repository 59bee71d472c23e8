// Replacement for the framework's StackInsertRules (what a stack of steps does with a step added to it), written from its callers.
namespace SeltaVel.Core.Recursion
{
	public enum StackInsertRules
	{
		/// <summary>Every step added is pushed.</summary>
		AddAll,

		/// <summary>A step equal to one still waiting on the stack is not pushed again.</summary>
		DontAddDuplicatesOfPendingItems
	}
}
