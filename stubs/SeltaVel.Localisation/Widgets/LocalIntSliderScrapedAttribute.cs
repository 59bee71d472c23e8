// Replacement for the framework's LocalIntSliderScrapedAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Widgets
{
	/// <summary>
	/// Marks a whole-number value shown as a slider: its order, localisation key, English name and
	/// description, range, step and starting value.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LocalIntSliderScrapedAttribute : Attribute
	{
		public LocalIntSliderScrapedAttribute(uint iWeight, string label, string name, string description, int min, int max, int increment = 1, int defaultValue = int.MinValue)
		{
			Weight = iWeight;
			Label = label;
			Name = name;
			Description = description;
			Min = min;
			Max = max;
			Increment = increment;
			DefaultValue = defaultValue;
		}

		public uint Weight { get; private set; }

		public string Label { get; private set; }

		public string Name { get; private set; }

		public string Description { get; private set; }

		public int Min { get; private set; }

		public int Max { get; private set; }

		public int Increment { get; private set; }

		public int DefaultValue { get; private set; }
	}
}
