using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// A material that mods and blocks refer to by its component id, such as the material of
	/// shells or of tracks. The engine material itself is made at run time, not stored.
	/// </summary>
	public class MaterialDefinition : ModComponentAbstract
	{
		[JsonIgnore]
		public Material Material { get; set; }
	}
}
