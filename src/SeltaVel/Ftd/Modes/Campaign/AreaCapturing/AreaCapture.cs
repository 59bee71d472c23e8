/*
 * Tracks area-capture countdowns per board section and advances them each tick. Each Run clears
 * the fleets from every countdown, then registers attacking fleets near a section's garrison,
 * starting a countdown if none exists. It next registers defending fleets near sections that
 * already have a countdown, and finally runs each countdown, removing those that finish or are
 * captured. On the server, a capture changes board ownership through CampaignSync. Countdowns live
 * both in a saved list and in a dictionary keyed by section that is rebuilt after load, and every
 * add or remove must keep the two in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Planets.World.Layouts;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Campaign.AreaCapturing
{
    [Serializable]
    public class AreaCapture
    {

        /// <summary>
        /// Counted from the dictionary, so it matches the list only while both are kept in step.
        /// </summary>
        [JsonIgnore]
        public int CaptureCount => this._countdowns.Count;
        [JsonIgnore]
        public IEnumerable<AreaCaptureCountdown> EnumerateCaptures => this._countdowns.Values;

        /// <summary>
        /// The saved copy of the countdowns; Run advances them in this list's order.
        /// </summary>
        [JsonProperty]
        public List<AreaCaptureCountdown> _list = new List<AreaCaptureCountdown>();

        /// <summary>
        /// Lookup by board section. It is not saved and is rebuilt from _list in OnDeserialized.
        /// </summary>
        [NonSerialized]
        [JsonIgnore]
        private readonly Dictionary<BoardCoord, AreaCaptureCountdown> _countdowns = 
            new Dictionary<BoardCoord, AreaCaptureCountdown>();

        /// <summary>
        /// War test between two factions. It is not saved, so after a load it must be supplied
        /// again through PostLoadInitiate before Run.
        /// </summary>
        [JsonIgnore]
        private Func<ObjectId, ObjectId, bool> _isAtWar;

        public AreaCapture(Func<ObjectId, ObjectId, bool> isAtWar)
        {
            this._isAtWar = isAtWar;
        }

        public void PostLoadInitiate(Func<ObjectId, ObjectId, bool> isAtWar)
        {
            this._isAtWar = isAtWar;
        }

        [OnDeserialized]
        // ReSharper disable once UnusedParameter.Global
        public void OnDeserialized(StreamingContext context)
        {
            // Countdowns with no board section stay in the list but are left out of the lookup,
            // and a null dictionary skips the rebuild entirely.
            foreach (var capture in this._list)
            {
                if (this._countdowns != null)
                {
                    if (capture.BoardSection != null)
                    {
                        this._countdowns.Add(capture.BoardSection, capture);
                    }
                }
            }
        }

        public void Run(IEnumerable<ICapturerAndDefender> fleets, float deltaTime)
        {
            // Both passes below enumerate the fleets, so materialising them once keeps the two
            // passes on the same fleets.
            fleets = fleets.ToList(); // fleets can be an iterator coming from campaign

            // reset all the fleet lists
            foreach (var capture in this._list)
            {
                capture.WipeFleets();
            }

            // add attackers to area capturer
            foreach (var fleet in fleets)
            {
                if (fleet.IsDeadBlueprintFleet())
                    continue;

                this.CheckForAreaCapture(fleet);
            }

            // add defenders to area capturer
            foreach (var fleet in fleets)
            {
                if (fleet.IsDeadBlueprintFleet())
                    continue;

                this.CheckForAreaDefenders(fleet);
            }

            // now do the run
            this.RunAndRemoveFinished(deltaTime);
        }

        private void RunAndRemoveFinished(float deltaTime)
        {
            // Removal is deferred until after the loop, since changing _list while enumerating it
            // would throw. The list is allocated only when something needs removing.
            List<AreaCaptureCountdown> toRemove = null;

            foreach (AreaCaptureCountdown t in this._list)
            {
                AreaCaptureCountdown.Usage usage = t.Run(deltaTime, this._isAtWar, out ObjectId faction);

                if (usage == AreaCaptureCountdown.Usage.FinishedWith)
                {
                    if (toRemove == null)
                        toRemove = new List<AreaCaptureCountdown>();

                    toRemove.Add(t);
                }
                else if (usage == AreaCaptureCountdown.Usage.Captured)
                {
                    // Clients leave captured countdowns in place and change no ownership.
                    if (Net.IsClient)
                        continue;

                    this.LocationCaptured(t.BoardSection.BoardSection, faction);

                    if (toRemove == null)
                        toRemove = new List<AreaCaptureCountdown>();

                    toRemove.Add(t);
                }
            }

            if (toRemove != null)
            {
                foreach (AreaCaptureCountdown t in toRemove)
                {
                    this.Remove(t);
                }
            }
        }

        /// <summary>
        /// Removes the countdown from both collections so they stay in step.
        /// </summary>
        private void Remove(AreaCaptureCountdown toRemove)
        {
            this._list.Remove(toRemove);
            this._countdowns.Remove(toRemove.BoardSection);
        }

        public void Add(AreaCaptureCountdown countdown)
        {
            // The dictionary add comes first: a second countdown for the same section throws
            // there, before the list is touched.
            this._countdowns.Add(countdown.BoardSection, countdown);
            this._list.Add(countdown);
        }

        /// <summary>
        /// Counts the fleet as an attacker only if its faction can capture its section under the
        /// war test and it is within the attacker distance of a garrison.
        /// </summary>
        public void CheckForAreaCapture(ICapturerAndDefender fleet)
        {
            MapBoardSection b = fleet.MapBoardSection;

            if (b == null)
                return;

            if (!b.CanBeCaptureBy(fleet.FactionId, this._isAtWar))
                return;

            Vector3d position = fleet.UniversalPosition;

            if (AssessPositions(position, b, CampaignConstants.AreaCaptureDistanceFromGarrisonForAttackers))
            {
                this.AttackerFound(b, fleet);
            }
        }

        /// <summary>
        /// Defenders only join an existing countdown for their section; if there is none, nothing
        /// happens.
        /// </summary>
        public void CheckForAreaDefenders(ICapturerAndDefender fleet)
        {
            MapBoardSection b = fleet.MapBoardSection;

            if (b == null)
                return;

            if (!this._countdowns.ContainsKey(b.BoardSectionCoords))
                return;

            Vector3d position = fleet.UniversalPosition;

            if (AssessPositions(position, b, CampaignConstants.AreaCapureDistanceFromGarrisonForDefenders))
            {
                this.DefenderFound(b, fleet);
            }
        }

        /// <summary>
        /// True when the fleet is within distance of the sea garrison, or failing that within
        /// distance of the land garrison if the section has one, using magnitudeNoY on the
        /// difference. For example, with a distance of 500, a fleet 600 from the sea garrison but
        /// 300 from the land garrison passes.
        /// </summary>
        private static bool AssessPositions(Vector3d universalPositionOfFleet,  MapBoardSection boardSection, float distance)
        {
            var seaGarrisonPosition = Planets.StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.GarrisonLocation, boardSection.BoardSectionCoords);

            if ((universalPositionOfFleet - seaGarrisonPosition).magnitudeNoY < distance)
            {
                return true;
            }
            else if (boardSection.LandGarrisonLocation.HasValue)
            {
                var landGarrisonPosition = Planets.StaticCoordTransforms.BoardSectionPositionToUniversalPosition(boardSection.LandGarrisonLocation.Value, boardSection.BoardSectionCoords);
                if ((universalPositionOfFleet - landGarrisonPosition).magnitudeNoY < distance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A new countdown is created on the first attacker for a section, and music is considered
        /// only at that point, so it triggers once per capture start rather than every tick.
        /// </summary>
        public void AttackerFound(MapBoardSection board, ICapturerAndDefender attacker)
        {
            if (!this._countdowns.TryGetValue(board.BoardSectionCoords, out AreaCaptureCountdown capture))
            {
                capture = new AreaCaptureCountdown(board.BoardSectionCoords);
                this.Add(capture);
                this.ConsiderMusic(attacker.FactionId, board.FactionOwnedBy);
            }

            capture.AddFleet(attacker);
        }

        /// <summary>
        /// Plays the owner faction's songs only while in game, only when the attacker is the local
        /// player's team, and only if the owner id appears valid.
        /// </summary>
        private void ConsiderMusic(ObjectId teamOfAttacker, ObjectId teamOfOwner)
        {
            if (!Constants.Get.IsInGame)
                return;

            if (teamOfAttacker != GAME_STATE.MyTeam)
                return;

            if (!teamOfOwner.AppearsValid)
                return;

            var songs = teamOfOwner.FactionSpec().SongHashTags;

            var mr = new MusicRequest(songs);
            AdvMusicPlayer.GetSingleton().TriggerSpecial(mr, "Area capture started");
        }

        public void DefenderFound(MapBoardSection board, ICapturerAndDefender defender)
        {
            if (this._countdowns.TryGetValue(board.BoardSectionCoords, out AreaCaptureCountdown capture))
            {
                capture.AddFleet(defender);
            }
        }

        /// <summary>
        /// Ownership is changed by the section's east and north board coordinates.
        /// </summary>
        private void LocationCaptured(MapBoardSection boardSection, ObjectId faction)
        {
            CampaignSync.Instance.ChangeBoardOwner(boardSection.BoardSectionCoords.BoardEast, boardSection.BoardSectionCoords.BoardNorth, faction);
        }

        /// <summary>
        /// Test to see that the list and the dictionary hold the same number of countdowns,
        /// and that every countdown in the list is properly configured.
        /// </summary>
        public bool ProperlyConfigured()
        {
            if (this._list.Count != this._countdowns.Count)
            {
                return false;
            }

            foreach (AreaCaptureCountdown t in this._list)
            {
                if (!t.IsProperlyConfigured())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The copy shares the war test delegate, while each countdown is deep copied and entered
        /// into both collections of the new instance.
        /// </summary>
        public AreaCapture DeepCopy()
        {
            AreaCapture c = new AreaCapture(this._isAtWar);

            foreach (AreaCaptureCountdown i in this._list)
            {
                AreaCaptureCountdown f = i.DeepCopy();
                c._list.Add(f);
                c._countdowns.Add(f.BoardSection, f);
            }

            return c;
        }

    }
}
