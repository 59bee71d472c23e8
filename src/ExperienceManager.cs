/*
 * Collects experience per faction id and, once a second on a server, queues a send of each
 * faction's pending total to every remote player in that faction, then zeroes it. The table is
 * rebuilt empty from the planet's faction list at construction and on each scene or universe
 * change, and ExperienceForTeam adds to it between sends. Clients return before touching the
 * table, so their totals are never zeroed here. Outside server or client play, pending totals are
 * simply zeroed each second. Teardown clears the singleton and unregisters all three event
 * handlers.
 */
#region Using Directives

using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets;
using SeltaVel.FromTheDepths.Multiplayer;
using UnityEngine;

#endregion

/// <summary>
/// Works out experience
/// </summary>
public class ExperienceManager : IExperienceManager
{
    private class ExpStorage
    {
        public float Experience { get; set; }
    }

    private static ExperienceManager _instance = null;

    public static IExperienceManager Instance
    {
        get { return _instance ?? (_instance = new ExperienceManager()); }
    }

    public float ExperienceFraction = 1f;

    private readonly Dictionary<int, ExpStorage> _experienceDictionary = new Dictionary<int, ExpStorage>();

    private ExperienceManager()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Initial, TearDown);

        SetupFactionDictionary();

        GameEvents.SceneChange.RegWithEvent(SetupFactionDictionary);

        GameEvents.UniverseChange.RegWithEvent(SetupFactionDictionary);

        GameEvents.Once_Second.RegWithEvent(DishOutExperience);
    }

    private void TearDown()
    {
        _instance = null;

        GameEvents.SceneChange.UnregWithEvent(SetupFactionDictionary);

        GameEvents.UniverseChange.UnregWithEvent(SetupFactionDictionary);

        GameEvents.Once_Second.UnregWithEvent(DishOutExperience);
    }

    private void SetupFactionDictionary()
    {
        // Clearing discards any unsent experience, and Add would throw if the faction list held a
        // duplicate id.
        _experienceDictionary.Clear();

        foreach (var faction in Planet.i.Factions.Factions)
        {
            _experienceDictionary.Add(faction.Id.Id, new ExpStorage());
        }
    }

    public void ExperienceForTeam(ObjectId factionId, float experienceQuantity)
    {
        // Negative amounts become zero, so a call can only add experience; for example, -5 adds
        // nothing.
        experienceQuantity = Mathf.Max(0, experienceQuantity);

        ExpStorage oldExperience;
        if (_experienceDictionary.TryGetValue(factionId.Id, out oldExperience))
        {
            oldExperience.Experience += experienceQuantity;
        }
        else
        {
            // Factions missing from the table get an entry, so their experience is still handled
            // on the next tick.
            _experienceDictionary[factionId.Id] = new ExpStorage {Experience = experienceQuantity};
        }
    }

    private void DishOutExperience(ITimeStep dt)
    {
        if (Net.IsClient)
        {
            return;
        }

        var teamsInGame = _experienceDictionary.Keys;

        foreach (var teamId in teamsInGame)
        {
            var exp = _experienceDictionary[teamId];

            if (exp == null || exp.Experience <= 0)
            {
                continue;
            }

            // The value is copied to a local because each queued RPC lambda runs later, after
            // Experience has been reset to zero below.
            var expCache = exp.Experience;
            if (Net.IsServer)
            {
                for (int i = 0; i < MultiplayerManager.Instance.Players.PlayerCount; i++)
                {
                    var cd = MultiplayerManager.Instance.Players.ClientData[i];
                    // IsMe skips the local player's own entry, and only players whose faction id
                    // matches the key receive the amount.
                    if (cd != null && cd.IsMe == false)
                    {
                        if (cd.TeamInfo.FactionId.Id == teamId)
                            Coms.AddRpc(
                                new RpcRequest(
                                    n => ServerOutgoingRpcs.SendExperience(n, cd.NetworkPlayer, expCache)));
                    }
                }
            }
            exp.Experience = 0f;
        }
    }
}
