/*
 * Tracks how far along the capture of one board section is while fleets sit in it. AddFleet
 * gathers the fleets present, and Run is called each tick with a war predicate. Run decides
 * whether capture advances, is paused by fighting among attackers, or is over. ManageCounters adds
 * dt to Counter and reports the capturing faction once Counter reaches
 * CampaignConstants.CaptureTime. The fleet list is never persisted, so after loading or copying
 * the fleets must be added again.
 */
namespace SeltaVel.Ftd.Modes.Campaign.AreaCapturing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using SeltaVel.Core.Id;
    using SeltaVel.Ftd.Planets.World.Layouts;
    using Newtonsoft.Json;

    [Serializable]
    public class AreaCaptureCountdown
    {
        /// <summary>
        /// Run sets this to false on every call, and only ManageCounters sets it back to true, so
        /// it means the counter moved during the latest Run.
        /// </summary>
        [JsonProperty]
        public bool InProgress { get; set; }

        [JsonProperty]
        public float Counter = 0;

        [JsonProperty]
        public BoardCoord BoardSection { get; private set; }

        [JsonIgnore]
        public ObjectId FirstAttackerTeam { get; set; } = ObjectId.NoLinkage;

        /// <summary>
        /// For example, Counter at half of CaptureTime gives 50. The int cast truncates, so 99.9%
        /// shows 99. A Counter past CaptureTime gives more than 100.
        /// </summary>
        [JsonIgnore]
        public int PercentageComplete => (int)((Counter / CampaignConstants.CaptureTime) * 100f);

        /// <summary>
        /// The list of fleets is not stored by either serializer, so it only lives in memory.
        /// </summary>
        [NonSerialized, JsonIgnore]
        List<ICapturerAndDefender> _fleetsInvolved = new List<ICapturerAndDefender>();

        [JsonIgnore]
        public int FleetCount => _fleetsInvolved.Count;

        public AreaCaptureCountdown(BoardCoord boardSection)
        {
            BoardSection = boardSection;
        }

        [Obsolete("Only for JSON", true), JsonConstructor]
        public AreaCaptureCountdown()
        {
            _fleetsInvolved = new List<ICapturerAndDefender>();
        }

        [OnDeserialized]
        public void OnDeserialised(StreamingContext context)
        {
            // Rebuilds an empty fleet list after loading so later AddFleet and Run calls find a
            // list rather than null.
            _fleetsInvolved = new List<ICapturerAndDefender>();
        }

        public void AddFleet(ICapturerAndDefender attackerOrDefender)
        {
            // Adding the same fleet twice has no effect, so repeated calls in one tick do not
            // count it again.
            if (!_fleetsInvolved.Contains(attackerOrDefender))
            {
                // The faction of the first fleet ever added becomes the first attacker, even if it
                // sides with the owner. Run may replace it later.
                if (FirstAttackerTeam.HasNoLinkage)
                {
                    FirstAttackerTeam = attackerOrDefender.FactionId;
                }
                _fleetsInvolved.Add(attackerOrDefender);
            }
        }

        public Usage Run(float dt, Func<ObjectId, ObjectId, bool> isAtWar, out ObjectId capturingTeam)
        {
            // Both outputs are reset on entry, so any return other than Captured leaves
            // capturingTeam with no linkage.
            InProgress = false;
            capturingTeam = ObjectId.AnIdWithNoLinkage;

            // if there's no fleets, get rid of it
            if (_fleetsInvolved.Count == 0)
            {
                return Usage.FinishedWith;
            }

            // if it's simple, just do stuff
            if (_fleetsInvolved.Count == 1)
            {
                // check whether they are at war
                if (isAtWar(_fleetsInvolved[0].FactionId, BoardSection.BoardSection.FactionOwnedBy))
                {
                    // Only the one-fleet path skips the update of FirstAttackerTeam, because the
                    // lone fleet is also _fleetsInvolved[0], which is the fallback winner.
                    return ManageCounters(dt, ref capturingTeam);
                }
                return Usage.FinishedWith;
            }

            // get the list of teams at war with the owner
            bool fight = false;

            // Collects the distinct factions at war with the section's owner. Several fleets of
            // one faction count once.
            HashSet<ObjectId> otherTeams = new HashSet<ObjectId>();
            for (int i = 0; i < _fleetsInvolved.Count; i++)
            {
                var fleet = _fleetsInvolved[i];
                if (isAtWar(fleet.FactionId, BoardSection.BoardSection.FactionOwnedBy))
                {
                    otherTeams.Add(fleet.FactionId);
                }
            }

            if (otherTeams.Count > 0)
            {
                // Every fleet present, defenders included, is tested against each hostile faction.
                // A single at-war pair pauses capture without changing Counter.
                foreach (var fleet in _fleetsInvolved)
                {
                    foreach (var team in otherTeams)
                    {
                        // as long as one of the teams at war with the owner are fighting eachother, there
                        // is a battle afoot and the capture process is suspened
                        if (isAtWar(fleet.FactionId, team))
                        {
                            fight = true;
                        }
                    }
                }

                if (fight)
                {
                    return Usage.Ongoing;
                }

                // If the recorded first attacker is no longer hostile or present, the faction of
                // the earliest listed hostile fleet takes its place. First cannot fail here
                // because otherTeams was filled from these same fleets.
                if (!otherTeams.Contains(FirstAttackerTeam))
                {
                    FirstAttackerTeam = _fleetsInvolved.First(f => otherTeams.Contains(f.FactionId)).FactionId;
                }

                return ManageCounters(dt, ref capturingTeam);
            }

            return Usage.FinishedWith;
        }

        Usage ManageCounters(float dt, ref ObjectId capturingTeam)
        {
            // Once Counter reaches CaptureTime it stays there, so every later call that gets here
            // returns Captured again.
            Counter += dt;
            InProgress = true;

            if (Counter >= CampaignConstants.CaptureTime)
            {
                // The first attacker wins if it still has a fleet here; otherwise the first listed
                // fleet's faction.
                capturingTeam = _fleetsInvolved.Any(t => t.FactionId == FirstAttackerTeam) ? FirstAttackerTeam : _fleetsInvolved[0].FactionId;
                return Usage.Captured;
            }
            return Usage.Ongoing;
        }

        public void WipeFleets()
        {
            _fleetsInvolved.Clear();
        }

        public bool IsProperlyConfigured()
        {
            if (BoardSection == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A deep copy of the board section, counter and progress flag; the fleets involved are not copied
        /// </summary>
        public AreaCaptureCountdown DeepCopy()
        {
            // The copy's FirstAttackerTeam starts at its NoLinkage default, and its fleet list
            // starts empty.
            return new AreaCaptureCountdown(BoardSection.DeepCopy())
            {
                Counter = Counter,
                InProgress = InProgress
            };
        }

        public enum Usage
        {
            FinishedWith,
            Ongoing,
            Captured,
        }
    }
}
