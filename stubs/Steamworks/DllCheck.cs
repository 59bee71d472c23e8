// Replacement for Steamworks.NET's DllCheck, written from its callers.
namespace Steamworks
{
	/// <summary>
	/// Checks the native Steam libraries' versions. No native Steam library is loaded here, so none is of a wrong version;
	/// starting Steam still fails (see SteamAPI).
	/// </summary>
	public static class DllCheck
	{
		public static bool Test()
		{
			return true;
		}
	}
}
