using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Marks a property that the prototype system leaves out.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class HideFromPrototypesAttribute : Attribute
	{
	}
}
