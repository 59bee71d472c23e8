/*
 * Stores a main construct's settings in a SettingsData and exposes each one through a property. It
 * also picks the construct's music. A change to the song hashtags rebuilds the construct's own
 * music request. The music manager's selection event is registered at link-up and unregistered at
 * destruction. Through it, the manager receives a request that falls back from the vehicle's tags
 * to its design's and then its faction's.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using System;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Settings
{
    [ConstructModuleAttribute(typeof (IMainConstructSettings), typeof (IMainConstructSettingsRestricted))]
    public class MainConstructSettings : AbstractMainConstructModule<MainConstruct, Block, BlockPart>, IMainConstructSettings, IMainConstructSettingsRestricted
    {
        /// <summary>
        /// Kept between calls so that hashtag edits update the same request MakeMusicRequest
        /// returns in the vehicle case.
        /// </summary>
        public MusicRequest _ourMusicRequest = new MusicRequest();
        public SettingsData Data { get; set; } = new SettingsData(0u);

        public enum Type : int
        {
            Vehicle,
            Design,
            Faction
        }

        public MainConstructSettings(MainConstruct construct) : base(construct)
        {
            // Every later change to the hashtags, including the start-of-level one, goes through
            // OnChangeOfSongs.
            Data.SongHashtags.SetChangeAction(OnChangeOfSongs);
        }

        private void OnChangeOfSongs(string newHashes, string oldHashes, ChangeFunctionCallType changeType)
        {
            _ourMusicRequest.Change(newHashes);
            // At start of level the request is only updated; any other kind of change also
            // triggers it on the music player at once.
            if (changeType != ChangeFunctionCallType.StartOfLevel)
            {
                AdvMusicPlayer.GetSingleton().TriggerSpecial(_ourMusicRequest, $"Player editing hashtags ({changeType})");
            }
        }

        public override ulong UniqueSetId => 6663120ul;

        /// <summary>
        /// The serialisation cleanup releases the data's variables. The destruction cleanup undoes
        /// the event registration made at link-up.
        /// </summary>
        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.Serialisation)
            {
                Data.CleanUp();
            }
            else
            {
                if (phase == CleanUpPhase.Destruction)
                {
                    AdvMusicPlayer.MusicManager.OnSelectionOfMusic.UnregWithEvent(SubmitMusicPreference);
                }
            }
        }

        public override void LinkUpExternallyPriorToBlocksInitialising()
        {
            AdvMusicPlayer.MusicManager.OnSelectionOfMusic.RegWithEvent(SubmitMusicPreference);
        }

        public void PlayEntranceMusic()
        {
            var m = MakeMusicRequest(out var type);
            // Queues the request rather than playing it at once, and names in the reason text
            // which source of tags was used.
            AdvMusicPlayer.GetSingleton().TriggerSpecialQueued(m, $"Vehicle ({_construct.GetName()}) spawned ({type} songs)");

        }

        private MusicRequest MakeMusicRequest(out Type type)
        {
            // Valid vehicle tags win. Otherwise the design's tags are tried, and the faction's
            // tags are the final fallback, returned without a validity check.
            if (_ourMusicRequest.ContainsValidTags)
            {
                type = Type.Vehicle;
                return _ourMusicRequest;
            }

            var world = _construct.GetForce().GetDesignReference();
            // The design reference can be null, in which case the design step is skipped.
            if (world != null)
            {
                var result = new MusicRequest(world.SongHashTags);
                if (result.ContainsValidTags)
                {
                    type = Type.Design;
                    return result;
                }
            }

            type = Type.Faction;
            return new MusicRequest(_construct.GetTeam().FactionSpec().SongHashTags);
        }

        /// <summary>
        /// Runs each time the music manager selects music, adding this construct's current request
        /// to the selector.
        /// </summary>
        private void SubmitMusicPreference(SongSelector<FtdSong> obj)
        {
            var m = MakeMusicRequest(out _);

            obj.AddRequest(m);
        }

        /// <summary>
        /// Each property below reads its variable's Get and writes its Us. WarningSounds is the
        /// exception: it hands out the variable itself.
        /// </summary>
        public string SongHashtags
        {
            get
            {
                return Data.SongHashtags.Get;
            }
            set
            {
                Data.SongHashtags.Us = value;
            }
        }
        public bool ShowStrafeAndHover
        {
            get
            {
                return Data.ShowStrafeAndHover.Get;
            }
            set
            {
                Data.ShowStrafeAndHover.Us = value;
            }
        }
        public bool ShowMiscAxis
        {
            get
            {
                return Data.ShowMiscAxis.Get;
            }
            set
            {
                Data.ShowMiscAxis.Us = value;
            }
        }
        public bool ShowExtraDrives
        {
            get
            {
                return Data.ShowExtraDrives.Get;
            }
            set
            {
                Data.ShowExtraDrives.Us = value;
            }
        }
        public bool ShowCustomAxis
        {
            get
            {
                return Data.ShowCustomAxis.Get;
            }
            set
            {
                Data.ShowCustomAxis.Us = value;
            }
        }
        public bool ShowAdvSettings
        {
            get
            {
                return Data.ShowAdvSettings.Get;
            }
            set
            {
                Data.ShowAdvSettings.Us = value;
            }
        }
        public bool DisableWaterRemoval
        {
            get
            {
                return Data.DisableWaterRemoval.Get;
            }
            set
            {
                Data.DisableWaterRemoval.Us = value;
            }
        }
        public bool LatchMainToForward
        {
            get
            {
                return Data.LatchMainToForward.Get;
            }
            set
            {
                Data.LatchMainToForward.Us = value;
            }
        }

        public AutosaveOptIn AutosaveOptIn
        {
            get
            {
                return Data.AutosaveFlag.Get;
            }
            set
            {
                Data.AutosaveFlag.Us = value;
            }
        }
        public float LiftFactor
        {
            get => Data.LiftFactor.Get;
            set => Data.LiftFactor.Us = value;
        }
        public bool AllowDamage
        {
            get => Data.AllowDamage.Get;
            set => Data.AllowDamage.Us = value;
        }
        /// <summary>
        /// Because the variable itself is returned, callers toggle and check flags on it directly
        /// rather than replacing it through a setter.
        /// </summary>
        public VarWarningToggleFlags WarningSounds
        {
            get
            {
                return Data.WarningSounds;
            }
        }

    }
}
