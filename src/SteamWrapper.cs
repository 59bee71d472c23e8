using System.Text;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Steamworks;
using UnityEngine;

// Local for this class consistency
using Object = UnityEngine.Object;

/// <summary>
/// Lazily created singleton that starts Steam on first use and pumps its callbacks each update.
/// </summary>
public class SteamWrapper
{
    public static SteamWrapper Instance
    {
        get {
            return _instance ?? (_instance = new SteamWrapper());
        }
    }

    /// <summary>
    /// Replaced by a reset action when the account does not own the game; callers run it via Do.
    /// </summary>
    public readonly ISteamAction ActionToTake = new SteamActionNone();
    public string steamErorrString = "";

    /// <summary>
    /// Stays false on every early return, so Initialized is false whenever any check failed.
    /// </summary>
    private readonly bool m_bInitialized = false;
    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    private string _betaBranchCache = null;

    private SteamWrapper()
    {
        GameEvents.UpdateEvent.RegWithEvent(Update);
        GameEvents.GameQuit.RegWithEvent(Quit, false);

        // Teardown clears the instance so the next access constructs and initializes again.
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.TEAR_ME_DOWN, TearMeDown);

        // These two checks run before any other Steam call; a mismatched wrapper or native library
        // would fail unpredictably.
        if (!Packsize.Test())
        {
            steamErorrString =
                "Steamworks packsize test failed. Steam will not initiate. Inform development team.";
            AdvLogger.LogError(
                "[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.");
            return;
        }

        if (!DllCheck.Test())
        {
            steamErorrString = "Steamworks DLL check failed. Steam will not initiate. Inform development team.";
            AdvLogger.LogError(
                "[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.");
            return;
        }

        // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
        // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
        try
        {
            if (SteamAPI.RestartAppIfNecessary(new AppId_t(0u /* your Steam app id */)))
            {
                AdvLogger.LogWarning("Restarting FTD via steam");
                steamErorrString = "Relaunching FTD via steam";
                // The game quits here because Steam is relaunching it.
                new GameEvents().__GameQuit();
                return;
            }
        }

        catch (System.DllNotFoundException e)
        {
            // We catch this exception here, as it will be the first occurrence of it.
            AdvLogger.LogException("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Please inform the development team.", e);
            steamErorrString = "[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Please inform the development team.";

            return;
        }

        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
        // Valve's documentation for this is located here:
        // https://partner.steamgames.com/documentation/bootstrap_error
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
        {
            steamErorrString =
                "[Steamworks.NET] SteamAPI_Init() failed. Please inform the development team if you should be able to connect FTD to Steam right now.";
            AdvLogger.LogWarning(
                "[Steamworks.NET] SteamAPI_Init() failed. Please inform the development team if you should be able to connect FTD to Steam right now.");
            return;
        }

        // Initialization stays true even when the account does not own the game; only the action
        // and message change.
        if (!SteamApps.BIsSubscribed()) 
        {
            steamErorrString = "You don't own FTD on Steam. FTD will exit shortly.";
            ActionToTake = new SteamActionReset();
        }

        if (m_bInitialized)
        {
            // Manual catch for things we don't catch
            m_SteamAPIWarningMessageHook = SteamAPIDebugTextHook;
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }
    }

    private void TearMeDown()
    {
        GameEvents.UpdateEvent.UnregWithEvent(Update);
        GameEvents.GameQuit.UnregWithEvent(Quit);

        // Clearing the singleton must follow unregistering, or the old instance's handlers would
        // stay attached.
        _instance = null;

        steamErorrString = "";
    }

    public static bool Initialized
    {
        get{ return Instance.m_bInitialized; }
    }

    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        // if you're running in the debugger, only warnings (nSeverity >= 1) will be sent
        // if you add -debug_steamapi to the command-line, a lot of extra informational messages will also be sent
        Debug.LogWarning(pchDebugText);
    }

    private void Quit()
    {
        if (!m_bInitialized)
            return;

        // Shutdown only after a successful Init, matching the guard in Update.
        SteamAPI.Shutdown();
    }

    private void Update(ITimeStep dt)
    {
        if (!m_bInitialized)
            return;

        SteamAPI.RunCallbacks();
    }

    public string GetSteamName()
    {
        // Does not check Initialized, so callers must.
        return SteamFriends.GetPersonaName();
    }

    public string BetaBranch()
    {
        if (Initialized)
        {
            if (_betaBranchCache == null)
            {
                string NameBuffer;
                // Buffer of 1024 characters for the branch name.
                SteamApps.GetCurrentBetaName(out NameBuffer, 1024);
                if (string.IsNullOrEmpty(NameBuffer))
                {
                    // An empty branch name means the default branch, reported as "public" and
                    // cached so Steam is queried once.
                    _betaBranchCache = "public";
                    return _betaBranchCache;
                }

                _betaBranchCache = NameBuffer;
                return _betaBranchCache;
            }

            return _betaBranchCache;
        }
        // Off Steam the branch is always "public" and nothing is cached.
        return "public";
    }

    static SteamWrapper _instance = null;
}
