using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Marks a member holding a further set of variables that is saved along with its owner, under
	/// the given id.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class SubPackAttribute : Attribute
	{
		public int Id { get; }

		public SubPackAttribute(int id)
		{
			Id = id;
		}
	}
}
