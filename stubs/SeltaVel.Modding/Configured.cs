// Replacement for the framework's Configured, written from its callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// The asset holder of the mods now loaded; null until the configuration manager has loaded them.
	/// </summary>
	public static class Configured
	{
		public static AssetHolder i { get; set; }
	}
}
