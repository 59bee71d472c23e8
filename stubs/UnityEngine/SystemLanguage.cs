// Stand-in for the engine's SystemLanguage, written from its callers.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Russian = 30,
		Spanish = 34,
		Chinese = 6,
		Japanese = 22,
		Unknown = 42
	}
}
