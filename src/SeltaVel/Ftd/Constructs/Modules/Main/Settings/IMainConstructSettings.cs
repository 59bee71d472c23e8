/*
 * Declares per-construct settings. The restricted interface also carries visibility flags and
 * exposes water removal, lift factor, warning sounds, song hashtags, the autosave opt-in and the
 * damage toggle. The full interface adds entrance music.
 */
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using System;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Settings
{
    public interface IMainConstructSettings : IMainConstructSettingsRestricted, IFullModuleInterface
    {
        void PlayEntranceMusic();
    }

    public interface IMainConstructSettingsRestricted : IRestrictedModuleInterface, IVisibilityFlags
    {
        bool DisableWaterRemoval { get; set; }

        float LiftFactor { get; }


        VarWarningToggleFlags WarningSounds { get; }

        string SongHashtags { get; set; }

        AutosaveOptIn AutosaveOptIn { get; set; }

        bool AllowDamage { get; set; }
    }
    
    /// <summary>
    /// Each sound has its own bit, so values combine: MissileSeen | SonarPing is 1 + 4 = 5.
    /// </summary>
    [Flags]
    public enum WarningSoundToggles
    {
        None = 0,
        MissileSeen = 1,
        ShellSeen = 2,
        SonarPing = 4,
        RadarPing = 8,
        TorpedoHeard = 16
    }
}
