// Replacement for the framework's ErrorReturn (one problem found in game content, and an optional fix for it), written from its callers.
using System;

namespace SeltaVel.Core.Faults.ContentChecking
{
	public class ErrorReturn
	{
		public string Description { get; set; } = "";

		/// <summary>Puts the problem right, when it can be put right.</summary>
		public Action Fix { get; set; }

		public string FixDescription { get; set; } = "";

		public bool HasFix => Fix != null;
	}
}
