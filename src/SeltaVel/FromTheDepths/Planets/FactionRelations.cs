/*
 * Keeps a square matrix of how each faction regards every other, along with influence and build-up
 * matrices of the same size and a list that maps matrix positions to faction ids. Public calls
 * take ids, turn them into indices with IdToIndex, and then move to the index-based
 * ChangeRelationship, ImposeUpperLimit or ApplyRelationshipChangeToOtherFactions. Every write goes
 * to both [a,b] and [b,a], so each change is symmetric. ChangeRelationship also shows a war
 * message when a positive value turns negative, and on the server it sends the new value to
 * clients. After loading, PostLoadInitiate should be called so that the matrix matches the current
 * faction list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using UnityEngine;

using SeltaVel.Core.Networking;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ui.Special.ExplodingTexts;
using Newtonsoft.Json;

using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Effects.MusicManagers;

namespace SeltaVel.FromTheDepths.Planets
{
    [Serializable]
    public class FactionRelations
    {
        /// <summary>
        /// Shared by all instances and loaded once by the static constructor; ChangeRelationship
        /// uses it to format the war message.
        /// </summary>
        public static ILocFile _locFile;
        static FactionRelations()
        {
            _locFile = Loc.GetFile("Factions_Relations");
        }


        //R[x,y] gives  x's relation to y   ... -ve values mean that x wants to hurt y overtly 
        public float[,] R { get; set; }

        /// <summary>
        /// Kept the same size as R and moved together with it in AddEntry, RemoveEntry and
        /// DeepCopy.
        /// </summary>
        public float[,] RBuildUp { get; set; }

        //How much certain factions influence the opinion of other factions.
        public float[,] RInfluence { get; set; }

        //and a list translating position in the array into a faction Id
        public List<ObjectId> FactionIds { get; set; }

        [JsonIgnore]
        public int Count         //number of factions
        {
            // Count comes from the size of R, not from FactionIds, so the two can disagree;
            // PostLoadInitiate checks for this.
            get { return R.GetLength(0); }
        }

        /// <summary>
        /// It is not serialised, so it returns to 0 after a load; DisplayRelationshipSummary
        /// measures the fade from this time.
        /// </summary>
        [JsonIgnore]
        public float playerRelationshipChangeTime = 0;

        /// <summary>
        /// For JSON loading: the arrays and the id list are filled through the property setters, so
        /// none of them are allocated here.
        /// </summary>
        [JsonConstructor]
        public FactionRelations()
        {
        }


        /// <summary>
        /// All three matrices start at zero, so every pair begins neutral with no influence.
        /// </summary>
        public FactionRelations(List<ObjectId> factionIds)
        {
            int N = factionIds.Count;
            R = new float[N,N];
            RBuildUp = new float[N,N];
            RInfluence = new float[N, N];


            FactionIds = new List<ObjectId>();
            for (int i = 0; i < N; i++)
            {
                // The ids go into a new list, so later Add or Remove calls on this list do not
                // change the caller's list.
                FactionIds.Add(factionIds[i]);
            }
        }

        public void PostLoadInitiate(FactionSpecifications factions)    //makes sure that the loaded faction relations are consistent with the faction Ids 
        {

            // This only logs; the mismatch is not corrected here.
            if (!(FactionIds.Count == Count))
            {
                AdvLogger.LogWarning("The faction Ids no longer match up to the relationship matrix.", LogOptions.ConsoleAndLog);
            }

            //first remove any entries for factions which do not exist any more
            //the index and count are adjusted inside the loop as entries are removed
            int j = 0;
            // After RemoveEntry(j), the next id moves down into slot j, so j is stepped back and
            // the bound is reduced to check that slot again.
            int fcount = FactionIds.Count; j = 0;
            while (j < fcount)
            {
                ObjectId Id = factions.GetId(FactionIds[j]);
                if (!Id.AppearsValid)
                {
                    RemoveEntry(j);
                    j--;
                    fcount--;
                }
                j++;
            }

            //then add any recent factions to the offside of table
            if (!(FactionIds.Count == factions.FactionCount))
            {
                foreach (FactionSpecificationFaction faction in factions.Factions)
                {
                    // Each faction id that is not in the list is added as a new last row and
                    // column, starting at zero.
                    if (FactionIds.FirstOrDefault(f => f == faction.Id) == null)
                    {
                        AddEntry(faction.Id);       //we build up the entry from the bottom right entries
                    }
                }
            }
        }


        public ObjectId GetLeastFavouriteTeam(ObjectId team)
        {
            int Index = IdToIndex(team);
            float R;
            // The search starts at 100, the clamp ceiling, so a faction that rates every other
            // faction at exactly 100 finds no candidate.
            float NastiestValue = 100f;
            ObjectId Nastiest = ObjectId.NoLinkage;
            for (int i = 0; i < Count; i++)
            {
                R = this.R[Index, i];
                if (R < NastiestValue && i != Index)
                {
                    Nastiest = FactionIds[i];
                    NastiestValue = R;
                }
            }
            // When there is no other faction, or none is below 100, the team itself is returned
            // rather than NoLinkage.
            if (Nastiest == ObjectId.NoLinkage)
            {
                return team;
            }
            return Nastiest;
        }

        /// <summary>
        /// War means a strictly negative value; a faction is never at war with itself, and unknown
        /// ids give false.
        /// </summary>
        public bool IsAtWar(ObjectId team1Id, ObjectId team2Id)
        {
            int index1 = IdToIndex(team1Id);
            int index2 = IdToIndex(team2Id);

            if (index1 == -1 || index2 == -1)
                return false;

            if (index1 == index2)
                return false;


            return R[index1, index2] < 0f;
        }

        /// <summary>
        /// Allied means above 50 (50 itself is not allied), and a faction always counts as allied
        /// with itself.
        /// </summary>
        public bool IsAllied(ObjectId team1Id, ObjectId team2Id)
        {
            int index1 = IdToIndex(team1Id);
            int index2 = IdToIndex(team2Id);

            if (index1 == -1 || index2 == -1)
                return false;

            if (index1 == index2)
                return true;


            return R[index1, index2] > 50f;
        }

        public bool IsSuspicious(ObjectId team1Id, ObjectId team2Id)
        {
            int index1 = IdToIndex(team1Id);
            int index2 = IdToIndex(team2Id);

            if (index1 == -1 || index2 == -1)
                return false;

           // Suspicious covers the range [0, 10); negative values count as war instead.
           return R[index1, index2] < 10f && R[index1, index2] >= 0f;
        }


        /// <summary>
        /// Maps hostility onto 0 to 1: a value of -40 gives 0.4, and -100 gives 1; zero or positive
        /// values give 0.
        /// </summary>
        public float GetAggressionValue(ObjectId team1Id, ObjectId team2Id)
        {
            int index1 = IdToIndex(team1Id);
            int index2 = IdToIndex(team2Id);

            if (index1 == -1 || index2 == -1)
                return 0;

            float rel = R[index1, index2];

            if (rel >= 0)
                return 0;

            return -rel/100f;
        }




        public string GetRelationshipString(ObjectId team1Id, ObjectId team2Id)
        {
            int index1 = IdToIndex(team1Id);
            int index2 = IdToIndex(team2Id);

            if (index1 == -1 || index2 == -1)
            {
                return "";
            }

            float R = this.R[index1, index2];
            // Shows the descriptive band text followed by the raw value, formatted with R1, in
            // brackets.
            return RelationshipToString(R, team2Id) + " [" + R.R1() + "]";

        }


        public float GetRelationship(ObjectId team1Id, ObjectId team2Id)
        {
            int index1 = IdToIndex(team1Id);
            int index2 = IdToIndex(team2Id);

            if (index1 == -1 || index2 == -1)
            {
                return 0;
            }

           return R[index1, index2];
        }

        /// <summary>
        /// The text comes from team's faction specification, which is why team2's wording is used
        /// in GetRelationshipString; an unknown faction gives an empty string.
        /// </summary>
        private string RelationshipToString(float r, ObjectId team)
        {
            FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(team);
            string strD = "";


            if (faction == null)
                return strD;

            // Bands run from high to low with mixed strict and non-strict edges; for example, -30
            // fails > -10 and > -25 and matches > -50, which gives RelationshipMinus2.
            if (r >= 100f)
            {
                strD += faction.RelationshipPlus5;
            }
            else if (r >= 75f)
            {
                strD = faction.RelationshipPlus4;
            }
            else if (r > 50f)
            {
                strD = faction.RelationshipPlus3;
            }
            else if (r > 25f)
            {
                strD = faction.RelationshipPlus2;
            }
            else if (r > 10f)
            {
                strD = faction.RelationshipPlus1;
            }
            else if (r >= 0f)
            {
                strD = faction.RelationshipPlus0;
            }
            else if (r > -10f)
            {
                strD = faction.RelationshipMinus0;
            }
            else if (r > -25f)
            {
                strD = faction.RelationshipMinus1;
            }
            else if (r > -50f)
            {
                strD = faction.RelationshipMinus2;
            }
            else if (r > -75f)
            {
                strD = faction.RelationshipMinus3;
            }
            else if (r > -100f)
            {
                strD = faction.RelationshipMinus4;
            }
            else strD = faction.RelationshipMinus5;

            return strD;
        }

        /// <summary>
        /// Returns the part of the change that fits inside [-100, 100]; the apply methods pass this
        /// on so that reactions are scaled by the effect that actually happened.
        /// </summary>
        public float ChangeRelationship(int team1, int team2, float change)
        {
            float originalR = R[team1, team2];

            // recalculate the change as if r[ t1, t2] had new value
            // this is a precations against the opinions of neighbouring factions increasing or decreasing too far due to relation change


            float realchange = 0;
            // Example: R = 90 and change = +20 gives realchange = min(20, 10) = 10, and the stored
            // value is clamped to 100 below.
            if (change <= 0f)
            {
                realchange = Mathf.Max(change,-100 - R[team1, team2]);
            }
            else
            {
                realchange = Mathf.Min(change, 100 - R[team1, team2]);
            }
            R[team1, team2] += change;


            R[team1, team2] = Mathf.Clamp(R[team1, team2], -100f, 100f);
            // This mirror copy keeps the matrix symmetric, so R[a,b] always equals R[b,a] after a
            // change.
            R[team2, team1] = R[team1, team2];

            //Show message to player
            if (originalR > 0 &&  R[team1, team2] < 0)
            {
                // The message appears only when the value crosses from strictly positive to
                // negative; a change that starts at exactly 0 does not show it.
                ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Format("String_War", "War between {0} and {1}", new object[] { FactionIds[team1].FactionSpec().Name, FactionIds[team2].FactionSpec().Name }), 0.5f, 0.5f);
                if (team1 == GAME_STATE.MyTeam.Id || team2 == GAME_STATE.MyTeam.Id)
                {
                    AdvMusicPlayer.GetSingleton().TriggerSpecialQueued(new MusicRequest("#war[100]"), "War declared on player");
                }
            }

            // Update the change to other clients.
            if (Core.Net.IsServer)
            {
                // Copies of the indices are captured so the lambda is not bound to the parameters;
                // it reads R[ti, tj] when it is invoked, not when it is queued.
                int ti = team1;
                int tj = team2;
                #region

                Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.SetRelationship(n, ti, tj, R[ti, tj])));

                #endregion
            }

            return realchange;
        }

        /// <summary>
        /// This writes the value directly: it is clamped and mirrored, but no message, reaction or
        /// network update is produced.
        /// </summary>
        public void SetRelationship(int team1, int team2, float value)
        {
            R[team1, team2] = value;
            R[team1, team2] = Mathf.Clamp(R[team1, team2], -100f, 100f);
            R[team2, team1] = R[team1, team2];
        }

        //inpose an upper limit on the relationship between team1 and team2
        private float ImposeUpperLimit(int team1, int team2, float limit)
        {
            // Returns a change of zero or less: with R = 30 and a limit of -10, the change is -40
            // and R becomes -10; if R is already at or below the limit, the change is 0.
            float realchange = limit - R[team1, team2];
            realchange = Mathf.Min(0, realchange);

            // Unlike ChangeRelationship, this shows no war message and sends no RPC.
            R[team1, team2] = Mathf.Min(R[team1, team2], limit);


            R[team1, team2] = Mathf.Clamp(R[team1, team2], -100f, 100f);
            R[team2, team1] = R[team1, team2];

            return realchange;
        }



        /// <summary>
        /// Losing a resource zone first caps the pair at -10 and spreads that drop from both sides;
        /// every land grab then costs a further 5 in the loser's view of the aggressor.
        /// </summary>
        public void LandGrab(ObjectId aggressorId, ObjectId looserId, bool isResourceZone)
        {
            int aggressor = IdToIndex(aggressorId);
            int looser = IdToIndex(looserId);

            if (aggressor == -1 || looser == -1)
                return;

            float change;

            if (isResourceZone)
            {
                float realchange = ImposeUpperLimit(aggressor, looser, -10f);
                ApplyRelationshipChangeToOtherFactions(looser, realchange, aggressor);
                ApplyRelationshipChangeToOtherFactions(aggressor, realchange, looser);
            }

            change = -5;
            change = ChangeRelationship(looser, aggressor, change);
            ApplyRelationshipChangeToOtherFactions(looser, change, aggressor);

            // Index 0 is the slot that the player-facing timer watches; touching it restarts the
            // summary fade.
            if (aggressor == 0 || looser == 0)
            {
                playerRelationshipChangeTime = Time.time;
            }
        }
        
        /// <summary>
        /// This id overload ignores the returned change and does nothing when either faction is
        /// unknown.
        /// </summary>
        public void ChangeRelationship(ObjectId team1, ObjectId team2, float change)
        {
            int t1 = IdToIndex(team1);
            int t2 = IdToIndex(team2);

            if (t1 == -1 || t2 == -1)
                return;

            ChangeRelationship(t1, t2, change);

        }


        

        public void ConstructableDestroyed(ObjectId looserId, ObjectId aggressorId, int blocks)
        {
            //If the looser’s constructable is destroyed, then the factions that have influence on it
            //change their relation with the aggressor proportional to the influence.

            int aggressor = IdToIndex(aggressorId);
            int looser = IdToIndex(looserId);

            if (aggressor == -1 || looser == -1)
                return;


            // Scaled so that 1000 blocks gives -1 (2500 blocks gives -2.5).
            float change = -(blocks/1000f);

            // Only third parties react: the direct pair value is not changed, only each faction's
            // view of the aggressor, scaled by its opinion of and influence from the loser.
            ApplyRelationshipChangeToOtherFactions(looser, change, aggressor);

            if (aggressor == 0 || looser == 0)
            {
                playerRelationshipChangeTime = Time.time;
            }
        }


        public void DeclareWar(ObjectId team1Id, ObjectId team2Id)
        {
            // The ally check comes before the cap, so the achievement depends on the relationship
            // as it was before the war.
            if (GetRelationship(team1Id, team2Id) >= 50f)
            {
                FtdAchievementAndStatListener.Instance.WarDeclaredOnAlly();
            }
            int team1 = IdToIndex(team1Id);
            int team2 = IdToIndex(team2Id);

            // War pulls the pair down to at most -10, and both sides' opinions then spread to the
            // other factions.
            float realchange = ImposeUpperLimit(team1, team2, -10f);

            ApplyRelationshipChangeToOtherFactions(team1, realchange, team2);
            ApplyRelationshipChangeToOtherFactions(team2, realchange, team1);
        }


        public void Insult(ObjectId insulterId, ObjectId insultedId)
        {
            int insulter = IdToIndex(insulterId);
            int insulted = IdToIndex(insultedId);

            float Change = -10;

            // The insult lowers the pair by 10, and factions connected to the insulted side
            // respond to the change that was actually applied.
            Change = ChangeRelationship(insulter, insulted, Change);
            ApplyRelationshipChangeToOtherFactions(insulted, Change, insulter);
        }

        public void BribeRelationship(ObjectId team1Id, ObjectId team2Id, float rChange)
        {
            int team1 = IdToIndex(team1Id);
            int team2 = IdToIndex(team2Id);

            // The bribe can be positive or negative; the change that actually applies spreads from
            // both sides.
            rChange = ChangeRelationship(team1, team2, rChange);
            ApplyRelationshipChangeToOtherFactions(team1, rChange, team2);
            ApplyRelationshipChangeToOtherFactions(team2, rChange, team1);

        }

        //Called when a player damages a faction unit/constructable with weapons
        public void FriendlyFire(ObjectId agressorId, ObjectId damagedId)
        {
            int agressor = IdToIndex(agressorId);
            int damaged = IdToIndex(damagedId);


            float Change = -10;

            Change = ChangeRelationship(agressor, damaged, Change);
            ApplyRelationshipChangeToOtherFactions(damaged, Change, agressor);

            if (agressor == 0 || damaged == 0)
            {
                playerRelationshipChangeTime = Time.time;
            }
        }

        //applies a reactionary change to the opinion of all other factions towards otherTeam, weighted by their opinion of and influence from teamWhoseOpinionHasChanged
        private void ApplyRelationshipChangeToOtherFactions(int teamWhoseOpinionHasChanged, float change, int otherTeam)
        {
            // The loop includes j equal to either named team, so they also take a scaled share of
            // the change.
            for (int j = 0; j < Count; j++)
            {
                float opinion = R[j, teamWhoseOpinionHasChanged];
                float influence = RInfluence[j,teamWhoseOpinionHasChanged];

                // Example: change -10, opinion 50, influence 0.4 gives -10 × 0.5 × 0.4 = -2; a
                // negative opinion reverses the sign, so the changed team's enemies move the other
                // way.
                float realchange = change*(opinion/100f) * influence;

                // Each step passes through ChangeRelationship, so it is clamped, mirrored, may
                // show a war message and is broadcast from the server.
                ChangeRelationship(j, otherTeam, realchange);
            }
        }

        /// <summary>
        /// FactionIds grows first, but Count still reads the old size of R, so newIndex is the old
        /// size N and the new arrays are N+1 square.
        /// </summary>
        public void AddEntry(ObjectId factionId)
        {
            FactionIds.Add(factionId);

            // New 2d arrays
            int newIndex = Count;

            float[,] R_ = new float[Count + 1, Count + 1];
            float[,] RBuildUp_ = new float[Count + 1, Count + 1];
            float[,] RInfluence_ = new float[Count + 1, Count + 1];

            // Old cells keep their positions, so existing pairs keep their indices and the new
            // last row and column stay zero.
            for (int k = 0; k < Count; k++)
            {
                for (int j = 0; j < Count; j++)
                {
                    int k2 = k;
                    int j2 = j;

                    if (k >= newIndex)
                        k2 += 1;
                    if (j >= newIndex)
                        j2 += 1;

                    R_[ k2, j2 ] = R[ k, j ];
                    RBuildUp_[ k2, j2 ] = RBuildUp[ k, j ];
                    RInfluence_[ k2, j2 ] = RInfluence[ k, j ];
                }
            }

            R = R_;
            RBuildUp = RBuildUp_;
            RInfluence = RInfluence_;

        }

        public void RemoveEntry(ObjectId factionId)
        {
            int index = IdToIndex(factionId);

            RemoveEntry(index);
        }

        /// <summary>
        /// An index of -1, meaning an unknown id, throws rather than removing nothing.
        /// </summary>
        public void RemoveEntry(int index)
        {
            if (index.Equals(-1))
            {
                throw new ApplicationException("The Relationship function didn't have a record of the ID and as such could not remove it. This is an error.");
            }


            // The id is removed first, but Count still reads the old R size N during the copy, and
            // the new arrays are N-1 square.
            FactionIds.RemoveAt(index);

            float[,] R_ = new float[Count - 1, Count - 1];
            float[,] RBuildUp_ = new float[Count - 1, Count - 1];
            float[,] RInfluence_ = new float[Count - 1, Count - 1];

            for (int k = 0; k < Count; k++)
            {
                for (int j = 0; j < Count; j++)
                {
                    int k2 = k;
                    int j2 = j;

                    // Rows and columns after the removed index move up by one, so the next row and
                    // column overwrite the removed ones; when the removed index is last, the
                    // bounds check below skips it.
                    if (k > index)
                        k2 -= 1;
                    if (j > index)
                        j2 -= 1;

                    if (j2 < Count - 1 && k2 < Count-1)
                    {

                        R_[ k2, j2 ] = R[ k, j ];
                        RBuildUp_[ k2, j2 ] = RBuildUp[ k, j ];
                        RInfluence_[ k2, j2 ] = RInfluence[ k, j ];
                    }
                }
            }

            R = R_;
            RBuildUp = RBuildUp_;
            RInfluence = RInfluence_;
        }

        

        /// <summary>
        /// This is a linear search comparing the inner Id values; it returns the first match, or -1
        /// when the faction is not listed.
        /// </summary>
        public int IdToIndex(ObjectId Id)
        {
            int i = 0;
            foreach( ObjectId fId in FactionIds )
            {
                if (fId.Id == Id.Id)
                    return i;
                ++i;
            }

            return -1;
        }

        /// <summary>
        /// Sums influence × fn(relationship) over every other faction, so fn sets how much each
        /// opinion adds to the total.
        /// </summary>
        public float GetTotalInfluenceValue(ObjectId factionId, Func<float, float> fn)
        {
            int factionIndex = IdToIndex(factionId);
            float totalValue = 0f;

            for (int i = 0; i < Count; i++)
            {
                if (i != factionIndex)
                {
                    totalValue += RInfluence[factionIndex, i] * fn(R[factionIndex, i]);
                }
            }

            return totalValue;
        }
        
        /// <summary>
        /// The constructor gives the copy its own id list and zero matrices, which are then filled
        /// cell by cell; the player change time is not copied.
        /// </summary>
        public FactionRelations DeepCopy()
        {
            FactionRelations copy = new FactionRelations(FactionIds);

            for (int i = 0; i < Count; ++i)
            {
                for (int j = 0; j < Count; ++j)
                {
                    copy.R[i, j] = R[i, j];
                    copy.RBuildUp[i, j] = RBuildUp[i, j];
                    copy.RInfluence[i, j] = RInfluence[i, j];
                }
            }

            return copy;
        }

        public void DisplayRelationshipSummary()
        {

            // how long since the player was attacked
            float time = Time.time - playerRelationshipChangeTime;

            float fade = 0;
            // The fade rises from 0 to 1 over the first 0.5 s, stays at 1 until 5 s, falls to 0 by
            // 6 s, and after that nothing is drawn.
            if (time < 0.5)
            {
                //fade up from 0
                fade = Interp.TwoPoints(new Vector2(0, 0), new Vector2(0.5f, 1), time);
            }
            else if (time < 5)
            {
                //max fade
                fade = 1;
            }
            else if (time < 6)
            {
                //fade down to 0
                fade = Interp.TwoPoints(new Vector2(5, 1), new Vector2(6, 0), time);
            }
            else
            {
                //after that, stop showing it
                return;
            }

            int height = 40;
            int size = 50;

            // Setting both colour alphas fades every widget drawn below; the early return above
            // leaves the GUI colours unchanged.
            GUI.backgroundColor = new Color(1f, 1f, 1f, fade);
            GUI.color = new Color(1f, 1f, 1f, fade);

            // The area is 8 × 50 + 60 = 460 pixels high, which holds about eight rows of 50 pixels
            // starting at y = 40.
            GUILayout.BeginArea(new Rect(120f, 220f, 260f, 8 * size + 60));

            for (int i = 0; i < Count; ++i)
            {
                ObjectId factionId = FactionIds[i];
                if (factionId != GAME_STATE.MyTeam)
                {
                    FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(factionId);
                    GUI.DrawTexture(new Rect(30, height, size, size), faction.Art.OverridenEmblemLarge, ScaleMode.ScaleToFit);
                    GUI.Label(new Rect(30 + size, height, 60, size), faction.Name, "smallfont");
                    GUI.Label(new Rect(30 + size + 70, height, 80, size), GetRelationshipString(GAME_STATE.MyTeam, factionId), "smallfont");
                    height += 50;
                }
            }
            GUILayout.EndArea();
            // Colours return to white so that later GUI drawing is not faded.
            GUI.backgroundColor = Color.white;
            GUI.color = Color.white;
        }

    }
}
