/*
 * Keeps the origin blocks registered with one main construct and answers whether any exist and
 * where the first one sits in the world. Blocks join and leave through RegisterOrigin and
 * UnregisterOrigin. The serialisation cleanup empties the list and sets it to null.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Modding;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Origins
{
    [ConstructModuleAttribute(typeof (IOrigin), typeof (IOriginRestricted))]
    public class MainConstructOrigin : MainConstructModule, IOrigin, IOriginRestricted
    {
        public MainConstructOrigin(MainConstruct C) : base(C)
        {
            OriginBlocks = new List<OriginBlock>();
        }

        public List<OriginBlock> OriginBlocks { get ; private set ; }

        public bool OriginBlockExists()
        {
            return OriginBlocks.Count > 0;
        }

        public UnityEngine.Vector3 GetOriginBlockGlobalPosition()
        {
            // With no origin registered this returns Vector3.zero, so a caller that must tell
            // "none" apart from a real origin at zero should check OriginBlockExists first.
            return (OriginBlocks.Count > 0) ? OriginBlocks[0].GameWorldPosition : UnityEngine.Vector3.zero;
        }

        public void RegisterOrigin(OriginBlock B)
        {
            // The Contains check keeps each block in the list at most once.
            if (!OriginBlocks.Contains(B))
            {
                OriginBlocks.Add(B);
            }
        }

        public void UnregisterOrigin(OriginBlock B)
        {
            if (OriginBlocks.Contains(B))
            {
                OriginBlocks.Remove(B);
            }
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.Serialisation)
            {
                OriginBlocks.Clear();
                OriginBlocks.TrimExcess();
                OriginBlocks = null;
            }
        }
    }
}
