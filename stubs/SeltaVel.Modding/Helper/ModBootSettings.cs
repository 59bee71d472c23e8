// Replacement for the framework's ModBootSettings, written from its callers.
namespace SeltaVel.Modding.Helper
{
	/// <summary>
	/// Settings of mod loading that the boot instructions choose before mods are read.
	/// </summary>
	public static class ModBootSettings
	{
		/// <summary>Whether the textures of mods are loaded; a boot setting turns it off.</summary>
		public static bool LoadTextures = true;
	}
}
