/*
 * Keeps a handle on a construct that can be found again after the object itself is destroyed. Set
 * records the chain of subconstruct spawn positions from the given construct up to its main
 * construct. Get returns the cached object while it is not destroyed; otherwise it walks down from
 * the main construct through those positions. Serialize and Deserialize carry the same path as
 * ints, with the main construct identified by its force id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class SafeConstruct
    {
        private AllConstruct cache;
        private MainConstruct main;
        public MainConstruct Main => main;
        /// <summary>
        /// Positions run from the innermost construct outwards; index 0 belongs to the construct
        /// that was passed in.
        /// </summary>
        List<Vector3i> positions = new List<Vector3i>();

        public SafeConstruct(AllConstruct construct) => Set(construct);

        private SafeConstruct()
        {
            
        }

        public void Set(AllConstruct construct)
        {
            cache = construct;
            positions.Clear();
            while (construct is SubConstruct sc)
            {
                positions.Add(sc.SpawnedLocalPosition);
                construct = sc.Parent;
            }
            main = construct as MainConstruct;
        }

        public AllConstruct Get(MainConstruct mainConstruct = null)
        {
            // Passing a main construct skips the cache and forces a lookup from it.
            if (mainConstruct == null && cache is {Destroyed: false}) return cache;
            AllConstruct con = mainConstruct ?? main;
            // The walk goes from the outermost position inwards. For example, a subconstruct
            // inside a subconstruct stores [inner, outer], and outer is resolved first.
            for(int i = positions.Count - 1; i >= 0; i--)
            {
                // A missing link at any level returns null.
                if (con == null) return null;
                con = con.AllBasicsRestricted.GetSubConstructableViaLocalPosition(positions[i]);
            }

            // The result, even null, becomes the new cache.
            cache = con;
            return con;
        }

        public bool TryGet(out AllConstruct construct, MainConstruct mainConstruct = null)
        {
            construct = Get(mainConstruct);
            return construct != null;
        }
        
        public int[] Serialize()
        {
            // The layout is three ints per position followed by the force id. One subconstruct
            // level gives 4 ints; a main construct alone gives 1.
            int l = positions.Count*3 + 1;
            var serialized = new int[l];
            serialized[l - 1] = main.GetForceID().Id;
            for (int i = 0; i < positions.Count; i++)
            {
                Vector3i v = positions[i];
                serialized[i*3] = v.x;
                serialized[i*3+1] = v.y;
                serialized[i*3+2] = v.z;
            }

            return serialized;
        }

        public static SafeConstruct Deserialize(IList<int> data)
        {
            // The length must be 3n+1 to match Serialize's layout.
            if (data.Count%3 != 1) throw new SerializationException(
                $"Data length ({data.Count}) is incorrect");
            
            var id = data[data.Count - 1];
            Force f = ForceManager.Instance.GetForceByID(new ObjectId(id));
            if (f?.C == null) throw new SerializationException($"Force {id} not found");

            var con = new SafeConstruct
            {
                main = f.C
            };
            // Integer division drops the trailing id; for example, 7 ints give 2 positions.
            var l = data.Count/3;
            con.positions.Capacity = l;
            for (int i = 0; i < l; i++)
            {
                var pos = new Vector3i(data[i*3], data[i*3 + 1], data[i*3 + 2]);
                con.positions.Add(pos);
            }

            return con;
        }
    }
}
