using System;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Marks a saved setting that is shown as a slider between a minimum and a maximum, moving in
	/// steps.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class SliderAttribute : VariableAttribute
	{
		public float Min { get; }

		public float Max { get; }

		public float Step { get; }

		public SliderAttribute(uint iWeight, string name, string description, float min, float max, float step) : base(iWeight, name, description)
		{
			Min = min;
			Max = max;
			Step = step;
		}
	}
}
