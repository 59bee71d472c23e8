// Replacement for the framework's HeaderAndParagraph, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A header and the paragraph under it, both translatable.</summary>
	public class HeaderAndParagraph
	{
		public LocalStringScraped Header { get; set; } = new LocalStringScraped();

		public LocalStringScraped Paragraph { get; set; } = new LocalStringScraped();
	}
}
