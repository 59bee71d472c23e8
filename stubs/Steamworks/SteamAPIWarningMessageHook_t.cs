// Stand-in for Steamworks.NET's SteamAPIWarningMessageHook_t, written from its callers: Steam is not running here.
using System.Text;

namespace Steamworks
{
	/// <summary>
	/// Called with Steam's warning messages; Steam sends none here.
	/// </summary>
	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);
}
