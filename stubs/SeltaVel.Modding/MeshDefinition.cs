// Replacement for the framework's MeshDefinition, written from its callers.
using Newtonsoft.Json;
using SeltaVel.Core.AssetReadWrite.Obj;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A mesh a mod adds, found by its component id. The mesh itself is read at run time from the
	/// mod's file, not stored.
	/// </summary>
	public class MeshDefinition : ModComponentAbstract
	{
		public string FileName { get; set; } = "";

		[JsonIgnore]
		public ISafeMesh SafeMesh { get; set; }
	}
}
