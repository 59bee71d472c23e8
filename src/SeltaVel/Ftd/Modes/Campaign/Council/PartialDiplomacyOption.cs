/*
 * Describes the player's side of a proposal before the other teams are placed: allies, enemies,
 * material the player pays or receives, and a running Balance. Balance rises with each ally's
 * FractionOfMaterial and with material received, and falls with each enemy's and with material
 * paid, so zero means the sides are even. As a struct holding list references, a plain copy shares
 * the lists, while CopyTo fills the target's own lists.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public struct PartialDiplomacyOption
    {
        public List<Team> Enemies;
        public List<Team> Allies;
        public float MaterialReceived { get; private set; }
        public float MaterialPayed { get; private set; }
        public float Balance { get; private set; }
        /// <summary>
        /// Selects the DiplomacyOptions group the finished option is filed under.
        /// </summary>
        public int GroupIndex { get; set; }


        public static void Clear(ref PartialDiplomacyOption option)
        {
            option.Clear();
        }
        
        /// <summary>
        /// A default struct has null lists, so Clear must run before any Add. It creates the lists
        /// on first use, otherwise empties them in place, and resets GroupIndex to −1.
        /// </summary>
        public void Clear()
        {
            if (Enemies == null)
            {
                Enemies = new List<Team>();
            }
            if (Allies == null)
            {
                Allies = new List<Team>();
            }
            
            Enemies.Clear();
            Allies.Clear();
            Balance = 0;
            MaterialReceived = 0;
            MaterialPayed = 0;
            GroupIndex = -1;
        }

        public void AddEnemy(Team team)
        {
            Enemies.Add(team);
            Balance -= team.FractionOfMaterial;
        }
        public void AddAlly(Team team)
        {
            Allies.Add(team);
            Balance += team.FractionOfMaterial;
        }

        public bool ContainsEnemy(Team team)
        {
            return Enemies.Contains(team);
        }
        
        public bool ContainsAlly(Team team)
        {
            return Allies.Contains(team);
        }
        
        
        /// <summary>
        /// Example: Balance −0.2 followed by AddMaterialGiven(0.2) gives MaterialReceived 0.2 and
        /// Balance 0.
        /// </summary>
        public void AddMaterialGiven(float amount)
        {
            MaterialReceived += amount;
            Balance += amount;
        }

        public void AddMaterialTaken(float amount)
        {
            MaterialPayed += amount;
            Balance -= amount;
        }
        
        public void CopyTo(ref PartialDiplomacyOption result)
        {
            result.Clear();
            foreach (var ally in Allies)
            {
                result.Allies.Add(ally);
            }
            foreach (var enemy in Enemies)
            {
                result.Enemies.Add(enemy);
            }

            result.MaterialReceived = MaterialReceived;
            result.MaterialPayed = MaterialPayed;
            result.Balance = Balance;
            result.GroupIndex = GroupIndex;
        }

        /// <summary>
        /// Order-independent comparison using Contains; material amounts and Balance are not
        /// compared.
        /// </summary>
        public bool SameEnemiesAndAllies(ref PartialDiplomacyOption other)
        {
            if (Allies.Count != other.Allies.Count || Enemies.Count != other.Enemies.Count)
            {
                return false;
            }

            foreach (var ally in Allies)
            {
                if (!other.Allies.Contains(ally))
                {
                    return false;
                }
            }
            foreach (var enemy in Enemies)
            {
                if (!other.Enemies.Contains(enemy))
                {
                    return false;
                }
            }

            return true;
        }
        
        public static bool SameEnemiesAndAllies(ref PartialDiplomacyOption first, ref PartialDiplomacyOption second)
        {
            return first.SameEnemiesAndAllies(ref second);
        }
    }
}
