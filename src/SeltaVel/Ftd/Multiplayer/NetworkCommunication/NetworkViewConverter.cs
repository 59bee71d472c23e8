/*
 * Resolves NetworkViewIDs received over the network back into constructs and blocks. The id is
 * looked up with NetworkView.Find, the AllConstructGameObject on that view's GameObject gives the
 * construct, and a local position then picks a block. A lookup returns null and logs a warning
 * when the view or the component is missing.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    public static class NetworkViewConverter
    {
        /// <summary>
        /// An extension method, so callers can write id.NVID2C(); both NVIDandLP2B overloads build
        /// on it.
        /// </summary>
        public static AllConstruct NVID2C(this NetworkViewID cnvid)
        {
            var nv = NetworkView.Find(cnvid);

            if (nv)
            {
                AllConstructGameObject cgo = nv.gameObject.GetComponent<AllConstructGameObject>();

                if (cgo)
                    return cgo.AllConstruct;
                else
                    AdvLogger.LogWarning("Constructable not found on this network view");
            }
            else
                AdvLogger.LogWarning("Could not find Constructable Network View");


            return null;
        }

        /// <summary>
        /// Same lookup as NVID2C, but it returns the construct's Main.
        /// </summary>
        public static MainConstruct NVID2MAINC(NetworkViewID cnvid)
        {
            var nv = NetworkView.Find(cnvid);

            if (nv)
            {
                AllConstructGameObject cgo = nv.gameObject.GetComponent<AllConstructGameObject>();

                if (cgo)
                    return cgo.AllConstruct.Main;
                else
                    AdvLogger.LogWarning("Constructable not found on this network view");
            }
            else
                AdvLogger.LogWarning("Could not find Constructable Network View");


            return null;
        }

        public static Block NVIDandLP2B(NetworkViewID cnvid, Vector3 lp)
        {

            AllConstruct c = NVID2C(cnvid);
            if (c != null)
            {
                Block b = ((IAllConstructBlock)c).AllBasicsRestricted.GetBlockViaLocalPosition((Vector3i)lp);

                return b;
            }

            return null;
        }

        public static T NVIDandLP2B<T>(NetworkViewID cnvid, Vector3 lp) where T : class
        {
            var v1 = NVIDandLP2B(cnvid, lp);

            if (v1 != null)
                return v1 as T;
            
            return null;
        }


    }
}
