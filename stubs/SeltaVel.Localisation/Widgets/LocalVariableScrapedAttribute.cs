// Replacement for the framework's LocalVariableScrapedAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Widgets
{
	/// <summary>
	/// Marks a value shown to the player: its order, localisation key, English name and description.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LocalVariableScrapedAttribute : Attribute
	{
		public LocalVariableScrapedAttribute(uint iWeight, string label, string name, string description = "")
		{
			Weight = iWeight;
			Label = label;
			Name = name;
			Description = description;
		}

		public uint Weight { get; private set; }

		public string Label { get; private set; }

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
