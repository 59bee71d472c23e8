/*
 * Resolves Steam user IDs to display names, keeping pending lookups in a static dictionary shared
 * by all instances. GetName returns a cached SteamName if one exists. Otherwise it asks Steam for
 * the persona and returns a placeholder, which the static persona-change callback fills in when
 * Steam reports the name.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Routines
{
    public class RetrieveUser
    {
        static Callback<PersonaStateChange_t> _persona;

        static Dictionary<ulong, SteamName> NameRequests;

        static RetrieveUser()
        {
            NameRequests = new Dictionary<ulong, SteamName>();
            // Registered once in the static constructor, so one listener serves every instance.
            _persona = Callback<PersonaStateChange_t>.Create(OnPersonaStateChange);
        }

        public SteamName GetName(ulong userId)
        {
            SteamName n;

            if (NameRequests.TryGetValue(userId, out n))
            {

                return n;
            }

            // A false return means Steam needs no request, so the name is read straight away; that
            // result is returned without being cached.
            bool bNameRequested = SteamFriends.RequestUserInformation(new CSteamID(userId), true);
            if (!bNameRequested)
            {
                return new SteamName(SteamFriends.GetFriendPersonaName(new CSteamID(userId)), userId);               
            }

            // Cached so later calls and the persona callback share one object, and anything
            // holding it shows the name once it arrives.
            SteamName newName = new SteamName(userId);
            NameRequests.Add(userId, newName);
            return newName;
        }


        static void OnPersonaStateChange(PersonaStateChange_t pCallback)
        {
            string s = SteamFriends.GetFriendPersonaName(new CSteamID(pCallback.m_ulSteamID));
            SteamName name;
            if (NameRequests.TryGetValue(pCallback.m_ulSteamID, out name ))
            {
                // Only names requested through GetName are updated; persona changes for other
                // users are ignored.
                name.TheName = s;
            }
        }
    }
}
