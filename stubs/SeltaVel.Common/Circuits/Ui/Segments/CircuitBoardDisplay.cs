// Replacement for the framework's CircuitBoardDisplay, written from its callers.
using System.Collections.Generic;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Circuits.Ui.Segments
{
	/// <summary>
	/// The screen that shows a breadboard's components, each with its standard segment and its
	/// editor segment.
	/// </summary>
	public class CircuitBoardDisplay : ConsoleUiScreen
	{
		public CircuitBoardDisplay(ConsoleWindow window) : base(window)
		{
		}

		public List<Component> Components { get; } = new List<Component>();

		/// <summary>
		/// Adds a component, letting it fill its two segments.
		/// </summary>
		public void Show(Component component)
		{
			Components.Add(component);
			CircuitComponentStandardEditorSegment standard = AddSegment(new CircuitComponentStandardEditorSegment(this));
			component.PopulateStandardSegment(standard, this);
			CircuitComponentEditorSegment editor = AddSegment(new CircuitComponentEditorSegment(this));
			component.PopulateSegment(editor, this);
		}
	}
}
