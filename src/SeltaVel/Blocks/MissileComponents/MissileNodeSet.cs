/*
 * Supplies the base governed set manager with a MissileNode for each MissileControl and a
 * MissileFeeler for each node. The constructor hooks the set's refresh to a change listener keyed
 * by a fixed GUID.
 */
using SeltaVel.Ftd.Constructs;
namespace SeltaVel.Blocks.MissileComponents
{
    public class MissileNodeSet : GovernedSetManager<MissileNode, MissileFeeler, MissileConnectedTypeInfo, MissileControl>
    {
        public MissileNodeSet(MainConstruct C) : base(C)
        {
            this.HookUpRefreshFunctionToAChangeListener(new System.Guid("f2e5a601-3252-401c-8012-ce59913873a4"), 1f);
        }
        public override MissileFeeler MakeFeeler(MissileNode node)
        {
            return new MissileFeeler(node);
        }
        public override MissileNode MakeNode(AllConstruct C, MissileControl B)
        {
            return new MissileNode(C, B);
        }
    }
}
