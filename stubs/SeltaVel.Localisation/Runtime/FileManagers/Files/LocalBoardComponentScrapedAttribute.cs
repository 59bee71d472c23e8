// Replacement for the framework's LocalBoardComponentScrapedAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
	/// <summary>
	/// Marks a breadboard component class: its localisation key, English name and description.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LocalBoardComponentScrapedAttribute : Attribute
	{
		public LocalBoardComponentScrapedAttribute(string label, string name, string description)
		{
			Label = label;
			Name = name;
			Description = description;
		}

		public string Label { get; private set; }

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
