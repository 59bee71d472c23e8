/*
 * Keeps an ordered list of brushes, appended in call order with no duplicate check, and a Selected
 * brush that starts as null.
 */
using System.Collections.Generic;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class EditorPalette
	{
		public List<EditBrush> Brushes { get; private set; }

		public EditBrush Selected { get; set; }

		public EditorPalette()
		{
			this.Selected = null;
			this.Brushes = new List<EditBrush>();
		}

		public void Add(EditBrush newBrush)
		{
			this.Brushes.Add(newBrush);
		}
	}
}
