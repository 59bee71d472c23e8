/*
 * Decides whether DLCs are owned by asking Steam, using a table built by the static constructor
 * that maps each known DlcName flag to a cached check. IsUnlocked walks the flags of the requested
 * value and returns true at the first owned one. A positive result is latched for the life of the
 * process, while failed checks are retried only after their timer exceeds 10. NameThisDlc uses the
 * same table to build a display string with a localised separator after each name.
 */
using System.Collections.Generic;
using System.Text;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Steamworks;

namespace SeltaVel.Dlcs
{
    /// <summary>
    /// Quickly checking whether you own the dlc we're after
    /// </summary>
    public class DlcUnlock
    {
        public static ILocFile _locFile;

        private const uint AppIdPlaceholder = 0u;

        static DlcUnlock()
        {
            _locFile = Loc.GetFile("DLCs_Unlock");
            // Only these four flags have table entries. IsUnlocked skips any other flag, and
            // NameThisDlc labels it as unknown.
            AppIds.Add(DlcName.Anime, new UnlockCheck(new AppId_t(AppIdPlaceholder), "Anime"));
            AppIds.Add(DlcName.Humans, new UnlockCheck(new AppId_t(AppIdPlaceholder), "Humans"));
            AppIds.Add(DlcName.Animations, new UnlockCheck(new AppId_t(AppIdPlaceholder), "Animations"));
            AppIds.Add(DlcName.Sounds, new UnlockCheck(new AppId_t(AppIdPlaceholder), "Sounds"));
        }

        /// <summary>
        /// Per-DLC cache. PassedAlready only ever goes from false to true, and TimeSinceCheck
        /// limits how often Steam is queried.
        /// </summary>
        private class UnlockCheck
        {
            public string DlcName { get; private set; }

            public AppId_t Id { get; private set; }

            public RealTime TimeSinceCheck = new RealTime();

            public bool PassedAlready = false;
            public UnlockCheck(AppId_t id, string dlcName)
            {
                Id = id;
                DlcName = dlcName;
            }
        }

        private static Dictionary<DlcName, UnlockCheck> AppIds = new Dictionary<DlcName, UnlockCheck>();

        /// <summary>
        /// Gets a string for this dlc name.
        /// </summary>
        public static string NameThisDlc(DlcName dlcCode)
        {
            // None is handled first, so it never reaches the flag loop.
            if (dlcCode == DlcName.None)
            {
                return $"{_locFile.Get("String_NoDlc", "[no DLC]")}";
            }

            StringBuilder output = new StringBuilder();

            foreach (var dlc in DlcNameHelper.GetFlags(dlcCode))
            {
                if (dlc != 0)
                {
                    if (AppIds.TryGetValue(dlc, out UnlockCheck check))
                    {
                        output.Append(check.DlcName);
                    }
                    else
                    {
                        output.Append(_locFile.Get("String_UnknownDlc", "Unknown DLC"));
                    }
                    
                    // The separator is appended after every name and removed once more after the
                    // loop.
                    output.Append(_locFile.Get("String_Or", "or "));
                }
            }

            // Cutting the last 3 characters assumes the separator is 3 characters long, as the
            // literal "or " is. For a single flag, "Humans" + "or " is cut back to "Humans".
            if (output.Length > 3)
            {
                output.Remove(output.Length - 3, 3);
            }

            return $"{output}";
        }

        /// <summary>
        /// Determines whether this dlc is unlocked
        /// </summary>
        public static bool IsUnlocked(DlcName name)
        {
            // None needs no DLC, so it counts as unlocked even when Steam is not running.
            if (name == DlcName.None)
            {
                return true;
            }

            if (!SteamWrapper.Initialized)
            {
                // Returns before any cache entry is touched, so timers and latches are not changed
                // while Steam is unavailable.
                return false; // steam is not initialized
            }

            foreach (var dlc in DlcNameHelper.GetFlags(name))
            {
                if (dlc != 0)
                {
                    if (AppIds.TryGetValue(dlc, out UnlockCheck check))
                    {
                        if (check.PassedAlready)
                        {
                            return true; // we own one of the types, therefore this stuff unlocked
                        }

                        // The timer is reset before the Steam query, so a failed query waits for
                        // the next window. Being subscribed to or having installed any one flag's
                        // app is enough.
                        if (check.TimeSinceCheck.Since > 10) // no point in doing this every frame...
                        {
                            check.TimeSinceCheck.Now();
                            if (SteamApps.BIsSubscribedApp(check.Id) || SteamApps.BIsAppInstalled(check.Id))
                            {
                                check.PassedAlready = true;
                                return true; // we own one of the types, therefore this stuff unlocked
                            }
                        }
                    }
                }
            }

            // False when no flag has a table entry, when none is owned, or when every unowned flag
            // is still inside its wait window. An owned DLC is therefore reported as locked until
            // its next due check succeeds.
            return false;
        }
    }
}
