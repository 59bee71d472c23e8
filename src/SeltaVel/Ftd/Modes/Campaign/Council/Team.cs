/*
 * Holds a team's id, its share of material and whether it is the player's team. Equality and
 * hashing use only Id, so two Team objects with the same Id act as the same key in dictionaries
 * and in Contains checks.
 */
using System;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class Team : IEquatable<Team>
    {
        public int Id;
        public float FractionOfMaterial;
        public bool IsPlayerTeam;
        
        public bool Equals(Team other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Team) obj);
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
