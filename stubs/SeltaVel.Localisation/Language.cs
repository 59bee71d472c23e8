// Replacement for the framework's Language, written from its callers.
namespace SeltaVel.Localisation
{
	/// <summary>
	/// The languages a translation can be chosen in. Callers name them both by code (EN, JP...) and by
	/// full name (English, Japanese...); a full name is the same value as its code.
	/// </summary>
	public enum Language
	{
		EN,
		JP,
		DE,
		RU,
		ZH,
		ES,
		KO,
		FR,
		Italian,
		Spanish2,
		Spanish3,
		Tagalog,
		Ukrainian,
		English = EN,
		Japanese = JP,
		German = DE,
		Russian = RU,
		Chinese = ZH,
		Spanish1 = ES,
		Korean = KO,
		French = FR
	}
}
