using System;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Marks a saved whole-number setting that is shown as a slider between a minimum and a
	/// maximum.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class IntSliderAttribute : VariableAttribute
	{
		public int Min { get; }

		public int Max { get; }

		public IntSliderAttribute(uint iWeight, string name, string description, int min, int max) : base(iWeight, name, description)
		{
			Min = min;
			Max = max;
		}
	}
}
