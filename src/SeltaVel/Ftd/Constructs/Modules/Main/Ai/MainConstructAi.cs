/*
 * Runs the AI control routine of every AI node on the construct as a thread task while the module
 * is Active. The task is added to the construct's AiPropulsionPhysicsSequence with index 0, where
 * the breadboard and PID module adds its task with index 1. PreClean removes it again. Neither
 * finish flag requires it to complete by the end of the phase or frame.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Ai
{
    [ConstructModule(typeof(IAi), typeof(IAiRestricted))]
    public class MainConstructAi : MainConstructModule, IAi, IAiRestricted, IRestrictedModuleInterface, IFullModuleInterface, IThreadTask
    {
        public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;

        public virtual bool HasToBeFinishedAtTheEndOfTheFrame => false;

        public MainConstructAi(MainConstruct construct) : base(construct)
        {
        }

        public override void LinkUpExternallyAfterBlocksInitialising()
        {
            base.LinkUpExternallyAfterBlocksInitialising();
            SequentialTaskStore.AddTask(_construct.AiPropulsionPhysicsSequence, 0, this);
        }

        public void Perform(ITimeStep dt)
        {
            if (Active)
            {
                AiNodeSet aiNodes = _construct.NodeSets.AiNodes;
                // Nodes are visited in index order up to NodeCount, each with the same time step.
                for (int i = 0; i < aiNodes.NodeCount; i++)
                {
                    aiNodes.Nodes[i].AiControlRoutine(dt);
                }
            }
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.PreClean)
            {
                SequentialTaskStore.RemoveTask(_construct.AiPropulsionPhysicsSequence, this);
            }
        }
    }
}
