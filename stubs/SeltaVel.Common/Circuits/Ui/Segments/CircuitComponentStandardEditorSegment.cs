// Replacement for the framework's CircuitComponentStandardEditorSegment, written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Common.Circuits.Ui.Segments
{
	/// <summary>
	/// The part of a breadboard component's display that every component has: its description and
	/// its add-input and add-output buttons.
	/// </summary>
	public class CircuitComponentStandardEditorSegment : ScreenSegmentStandard
	{
		public CircuitComponentStandardEditorSegment(ConsoleUiScreen screen) : base(screen)
		{
		}

		public string Description { get; set; }

		/// <summary>
		/// The width setting the segment's width adjuster changes, if it has one.
		/// </summary>
		public Var<float> WidthSetting { get; set; }

		/// <summary>
		/// What the add-output button does, if the component has one.
		/// </summary>
		public Action AddOutput { get; set; }

		/// <summary>
		/// What the add-input button does, if the component has one.
		/// </summary>
		public Action AddInput { get; set; }
	}
}
