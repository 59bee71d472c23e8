// Replacement for the framework's AssetBundleDefinition, written from its callers.
using Newtonsoft.Json;
using SeltaVel.Core.Unity;

namespace SeltaVel.Modding
{
	/// <summary>
	/// An asset bundle a mod adds, and the loader that reads models out of it.
	/// </summary>
	public class AssetBundleDefinition : ModComponentAbstract
	{
		public string FileName { get; set; } = "";

		[JsonIgnore]
		public BundleLoader Loader { get; set; }
	}
}
