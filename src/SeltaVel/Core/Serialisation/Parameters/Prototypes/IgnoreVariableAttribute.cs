using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Marks a variable that is not part of its owner's saved set; the reason says why.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class IgnoreVariableAttribute : Attribute
	{
		public string Reason { get; }

		public IgnoreVariableAttribute(string reason)
		{
			Reason = reason;
		}
	}
}
