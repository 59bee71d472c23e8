// Replacement for the framework's HelpPageDefinition, written from its callers.
using System.Collections.Generic;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A help page a mod adds, found by its component id.
	/// </summary>
	public class HelpPageDefinition : ModComponentAbstract
	{
		/// <summary>
		/// The heading the page is listed under; empty for none.
		/// </summary>
		public string Category { get; set; } = "";

		public List<HeaderAndParagraph> Contents { get; set; } = new List<HeaderAndParagraph>();
	}
}
