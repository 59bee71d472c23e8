// Replacement for the framework's LocalChalkboardPropertyScrapedAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Widgets
{
	/// <summary>
	/// Marks a chalkboard property: its localisation key, English description and order.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LocalChalkboardPropertyScrapedAttribute : Attribute
	{
		public LocalChalkboardPropertyScrapedAttribute(string label, string description, int order)
		{
			Label = label;
			Description = description;
			Order = order;
		}

		public string Label { get; private set; }

		public string Description { get; private set; }

		public int Order { get; private set; }
	}
}
