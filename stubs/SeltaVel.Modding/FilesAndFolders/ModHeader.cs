// Replacement for the framework's mod header, written from its callers.
using System;

namespace SeltaVel.Modding.FilesAndFolders
{
	/// <summary>
	/// What a mod says about itself in its header file: its id and name, its description and the
	/// version it was saved at.
	/// </summary>
	public class ModHeader : ModComponentAbstract
	{
		public Guid Version { get; set; } = Guid.NewGuid();

		public string Authors { get; set; } = "";
	}
}
