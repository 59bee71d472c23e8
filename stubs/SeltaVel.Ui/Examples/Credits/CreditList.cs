// Replacement for the framework's credit list (the sections and names a credits screen shows), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Ui.Examples.Credits
{
	/// <summary>The credits of a game: sections, each with a title and names. Games fill it in their own class.</summary>
	public class CreditList
	{
		public readonly List<KeyValuePair<string, string[]>> Sections = new List<KeyValuePair<string, string[]>>();
	}
}
