// Replacement for the framework's Variable attribute (marks a setting that is saved and shown, with its order, name and description), written from its callers.
using System;

namespace SeltaVel.Core.Widgets
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class VariableAttribute : Attribute
	{
		/// <summary>Where the setting comes in order (lower first); also its key in saved data.</summary>
		public uint Weight { get; }

		public string Name { get; }

		public string Description { get; }

		public VariableAttribute(uint iWeight = 0, string name = "", string description = "")
		{
			Weight = iWeight;
			Name = name;
			Description = description;
		}
	}
}
