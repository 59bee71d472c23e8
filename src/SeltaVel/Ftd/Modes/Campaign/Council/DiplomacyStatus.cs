/*
 * Stores a diplomacy outcome as a list of wars, each a pair of alliances given as lists of team
 * ids, usable both with Json.NET and as compact bytes. Built from a DiplomacyOption, it records
 * each war once. The byte constructors read back what GetBytes writes, advancing a shared index
 * through the array. Layout: a 4-byte war count, then for each war its two alliances, each a
 * 4-byte count followed by one 4-byte id per faction. Values go through int pointers, so they use
 * the machine's native byte order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class DiplomacyStatus : IEquatable<DiplomacyStatus>
    {
        [JsonProperty]
        public List<War> Wars = new List<War>();

        public DiplomacyStatus()
        {
        }

        /// <summary>
        /// Each war appears twice in source.Alliances, once from each side. Keeping only the side
        /// whose first team has the smaller id records the war once, with that side as Alliance1.
        /// Example: sides led by ids 2 and 5 are stored once, as (side of 2, side of 5).
        /// </summary>
        public DiplomacyStatus(DiplomacyOption source)
        {
            foreach (var sourceAlliance in source.Alliances)
            {
                if (sourceAlliance.Teams[0].Id < sourceAlliance.Enemies.Teams[0].Id)
                {
                    Alliance thisAlliance = new Alliance(sourceAlliance);
                    Alliance thisEnemies = new Alliance(sourceAlliance.Enemies);
                    Wars.Add(new War(thisAlliance, thisEnemies));
                }
            }
        }


        /// <summary>
        /// Reads from the start of the array. The other overload continues from the caller's index
        /// and leaves it just past the wars read.
        /// </summary>
        public DiplomacyStatus(byte[] array)
        {
            int i = 0;
            CreateWars(array, ref i);
        }

        public DiplomacyStatus(byte[] array, ref int index)
        {
            CreateWars(array, ref index);
        }


        private void CreateWars(byte[] array, ref int index)
        {
            // Guarantees four readable bytes for the count, which also makes &array[index] a valid
            // element.
            if (index < 0 || array.Length - index < 4)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "not enough bytes to read the number of wars");
            }

            unsafe
            {
                int amountOfWars;
                fixed (byte* arrayFix = &array[index])
                {
                    int* arrayPtr = (int*) arrayFix;
                    amountOfWars = *arrayPtr;
                }

                // index moves past the count before the wars are read, because each War
                // constructor reads from the current index and advances it.
                index += 4;

                for (int i = 0; i < amountOfWars; i++)
                {
                    Wars.Add(new War(array, ref index));
                }
            }
        }


        /// <summary>
        /// Example: one war between alliances of 2 and 3 factions takes 4 + (4 + 8) + (4 + 12) = 32
        /// bytes.
        /// </summary>
        public int NumberOfBytes()
        {
            int bytes = 4;
            foreach (var war in Wars)
            {
                bytes += war.NumberOfBytes();
            }
            return bytes;
        }
        
        /// <summary>
        /// Writes in the same order the byte constructors read. The caller must leave room from
        /// index onward; ToByteArray does this by sizing the array with NumberOfBytes.
        /// </summary>
        public void GetBytes(byte[] array, ref int index)
        {
            unsafe
            {
                fixed (byte* arrayFix = &array[index])
                {
                    int* arrayPtr = (int*) arrayFix;
                    arrayPtr[0] = Wars.Count;
                }

                index += 4;

                foreach (var war in Wars)
                {
                    war.GetBytes(array, ref index);
                }
            }
        }

        public byte[] ToByteArray()
        {
            byte[] array = new byte[NumberOfBytes()];
            int i = 0;
            GetBytes(array, ref i);
            return array;
        }


        /// <summary>
        /// Wars are compared in list order, so the same wars in a different order are unequal.
        /// </summary>
        public bool Equals(DiplomacyStatus other)
        {
            if (other == null)
            {
                return false;
            }
            if (Wars.Count != other.Wars.Count)
            {
                return false;
            }

            for (int i = 0; i < Wars.Count; i++)
            {
                if (!Wars[i].Equals(other.Wars[i]))
                {
                    return false;
                }
            }

            return true;
        }
        
        public override bool Equals(object obj)
        {
            return Equals(obj as DiplomacyStatus);
        }


        /// <summary>
        /// The order of the two alliances matters for both equality and the byte layout.
        /// </summary>
        public class War : IEquatable<War>
        {
            [JsonProperty] public Alliance Alliance1;
            [JsonProperty] public Alliance Alliance2;
        
            public War(Alliance alliance1, Alliance alliance2)
            {
                Alliance1 = alliance1;
                Alliance2 = alliance2;
            }

            /// <summary>
            /// Reads Alliance1 and then Alliance2, each advancing index, matching GetBytes.
            /// </summary>
            public War(byte[] array, ref int index)
            {
                Alliance1 = new Alliance(array, ref index);
                Alliance2 = new Alliance(array, ref index);
            }

            public int NumberOfBytes()
            {
                return Alliance1.NumberOfBytes() + Alliance2.NumberOfBytes();
            }

            public void GetBytes(byte[] array, ref int index)
            {
                Alliance1.GetBytes(array, ref index);
                Alliance2.GetBytes(array, ref index);
            }

            public bool Equals(War other)
            {
                return other != null && Alliance1.Equals(other.Alliance1) && Alliance2.Equals(other.Alliance2);
            }
        }
        
        
        public class Alliance : IEquatable<Alliance>
        {
            [JsonProperty] public List<int> Factions = new List<int>();

            public Alliance()
            {
            }
            
            /// <summary>
            /// Keeps the ids in the source alliance's Teams order, which Equals depends on.
            /// </summary>
            public Alliance(Council.Alliance source)
            {
                foreach (var team in source.Teams)
                {
                    Factions.Add(team.Id);
                }
            }

            /// <summary>
            /// Checks that four bytes hold the count and that that many ids fit in what remains.
            /// Example: with 20 bytes left from index, at most (20 − 4) / 4 = 4 ids are allowed.
            /// index then advances by 4 + 4 × count.
            /// </summary>
            public unsafe Alliance(byte[] array, ref int index)
            {
                if (index < 0 || array.Length - index < 4)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), "not enough bytes to read the number of factions");
                }

                fixed (byte* arrayFix = &array[index])
                {
                    int* arrayPtr = (int*) arrayFix;
                    int amount = *arrayPtr;
                    if (amount < 0 || amount > (array.Length - index - 4) / 4)
                    {
                        throw new ArgumentException("number of factions does not fit in the array", nameof(array));
                    }
                    arrayPtr++;
                    for (int i = 0; i < amount; i++)
                    {
                        Factions.Add(*arrayPtr);
                        arrayPtr++;
                    }

                    index += 4 + 4 * amount;
                }
            }
            
            public int NumberOfBytes()
            {
                return 4 + 4 * Factions.Count;
            }

            /// <summary>
            /// Writes the count and then each id, and advances index by NumberOfBytes. The caller
            /// must provide that much room from index.
            /// </summary>
            public unsafe void GetBytes(byte[] array, ref int index)
            {
                fixed (byte* arrayFix = &array[index])
                {
                    int* arrayPtr = (int*) arrayFix;
                    *arrayPtr = Factions.Count;
                    arrayPtr++;
                    
                    foreach (var faction in Factions)
                    {
                        *arrayPtr = faction;
                        arrayPtr++;
                    }
                }

                index += NumberOfBytes();
            }

            /// <summary>
            /// Ids are compared position by position, so the same factions in another order are
            /// unequal.
            /// </summary>
            public bool Equals(Alliance other)
            {
                if (other == null)
                {
                    return false;
                }
                if (Factions.Count != other.Factions.Count)
                {
                    return false;
                }
            
                for (int i = 0; i < Factions.Count; i++)
                {
                    if (Factions[i] != other.Factions[i])
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
