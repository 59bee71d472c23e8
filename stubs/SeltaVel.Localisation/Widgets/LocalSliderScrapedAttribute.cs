// Replacement for the framework's LocalSliderScrapedAttribute, written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Localisation.Widgets
{
	/// <summary>
	/// Marks a value shown as a slider: its order, localisation key, English name and description,
	/// range, step and starting value.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LocalSliderScrapedAttribute : Attribute
	{
		public LocalSliderScrapedAttribute(uint iWeight, string label, string name, string description, float min, float max, float incrementalChange = 1f, float defaultValue = float.NaN)
		{
			Weight = iWeight;
			Label = label;
			Name = name;
			Description = description;
			Min = min;
			Max = max;
			Increment = incrementalChange;
			DefaultValue = defaultValue;
		}

		public LocalSliderScrapedAttribute(uint iWeight, string label, string name, string description, float min, float max, float increment)
			: this(iWeight, label, name, description, min, max, increment, float.NaN)
		{
		}

		public uint Weight { get; private set; }

		public string Label { get; private set; }

		public string Name { get; private set; }

		public string Description { get; private set; }

		public float Min { get; private set; }

		public float Max { get; private set; }

		public float Increment { get; private set; }

		public float DefaultValue { get; private set; }

		public NoLimitMode NoLimit { get; set; }

		public bool SkipClampedRangeTests { get; set; }
	}
}
