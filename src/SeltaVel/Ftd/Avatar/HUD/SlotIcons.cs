/*
 * Loads a set of HUD slot textures from Unity Resources when constructed and keeps them in public
 * fields for drawing code to read.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD
{
    public class SlotIcons
    {
        /// <summary>
        /// The fields come in pairs, each with a twin whose name ends in g. The manual and AI pairs
        /// load resources whose names end in red and grey.
        /// </summary>
        public Texture2D
            s1,
            s2,
            s3,
            s4,
            s5,
            sA,
            s1g,
            s2g,
            s3g,
            s4g,
            s5g,
            sAg,
            s0,
            s0g,
            sManual,
            sManualg,
            sAi,
            sAig;

        /// <summary>
        /// The caller passes fourteen resource paths, while the four manual and AI textures use
        /// fixed paths. Resources.Load with the as cast leaves a field null when no asset exists at
        /// a path or the asset is not a Texture2D.
        /// </summary>
        public SlotIcons(string s1, string s1g,
            string s2, string s2g,
            string s3, string s3g,
            string s4, string s4g,
            string s5, string s5g,
            string sA, string sAg,
            string s0, string s0g)
        {
            this.s1 = Resources.Load(s1) as Texture2D;
            this.s2 = Resources.Load(s2) as Texture2D;
            this.s3 = Resources.Load(s3) as Texture2D;
            this.s4 = Resources.Load(s4) as Texture2D;
            this.s5 = Resources.Load(s5) as Texture2D;
            this.sA = Resources.Load(sA) as Texture2D;
            this.s1g = Resources.Load(s1g) as Texture2D;
            this.s2g = Resources.Load(s2g) as Texture2D;
            this.s3g = Resources.Load(s3g) as Texture2D;
            this.s4g = Resources.Load(s4g) as Texture2D;
            this.s5g = Resources.Load(s5g) as Texture2D;
            this.sAg = Resources.Load(sAg) as Texture2D;
            this.s0 = Resources.Load(s0) as Texture2D;
            this.s0g = Resources.Load(s0g) as Texture2D;
            sManual = Resources.Load("slotMANUAL-red") as Texture2D;
            sManualg = Resources.Load("slotMANUAL-grey") as Texture2D;
            sAi = Resources.Load("slotAI-red") as Texture2D;
            sAig = Resources.Load("slotAI-grey") as Texture2D;
        }
    }
}
