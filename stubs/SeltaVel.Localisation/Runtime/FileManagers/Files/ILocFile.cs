// Replacement for the framework's ILocFile, written from its callers.
namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
	/// <summary>
	/// One file of translations. Get and Format take a key and the English text, and give the
	/// translation of the chosen language when there is one, else the English text.
	/// </summary>
	public interface ILocFile
	{
		string Get(string key, string english, bool forUi = false);

		string Format(string key, string english, params object[] args);
	}
}
