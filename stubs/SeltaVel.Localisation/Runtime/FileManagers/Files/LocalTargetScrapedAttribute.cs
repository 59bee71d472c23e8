// Replacement for the framework's LocalTargetScrapedAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
	/// <summary>
	/// Marks an output an AI card can target: its order, localisation key, English name and description.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LocalTargetScrapedAttribute : Attribute
	{
		public LocalTargetScrapedAttribute(uint iWeight, string label, string name, string description)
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
