// Replacement for the framework's ILocFile, written from its callers.
namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
	/// <summary>
	/// One file of translations. Get and Format take a key and the English text, and give the
	/// translation of the chosen language when there is one, else the English text (so alert and
	/// returnWhenStringUnTranslatable, which ask for the English text of a key without translation, change nothing);
	/// toLower gives the text in lower case.
	/// </summary>
	public interface ILocFile
	{
		string Get(string key, string english, bool forUi = false, bool toLower = false, bool alert = false, bool returnWhenStringUnTranslatable = false);

		string Format(string key, string english, params object[] args);
	}
}
