/*
 * Runs breadboards, AI breadboards and PID controllers as three task collections executed in
 * parallel each step. The constructor wraps the three in one CombinedThreadTaskParallel. That
 * combined task is added to the construct's AiPropulsionPhysicsSequence with index 1 once blocks
 * have initialised, and is removed in PreClean. Add and Remove overloads pick the matching
 * collection by the argument's static type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SeltaVel.Blocks;
using static SeltaVel.Blocks.BreadBoard;
using SeltaVel.Blocks.BreadBoards;
using static SeltaVel.Blocks.BreadBoards.AiBreadboard;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Ftd.Blocks_AI;

namespace SeltaVel.Ftd.Constructs.Modules.Main.BreadboardAndPid
{
    [ConstructModuleAttribute(typeof(IBreadboardAndPidModule), typeof(IBreadboardAndPidModuleRestricted))]
    public class BreadboardAndPidTaskModule : MainConstructModule, IBreadboardAndPidModule,
        IBreadboardAndPidModuleRestricted, IRestrictedModuleInterface, IFullModuleInterface
    {
        public BreadboardAndPidTaskModule(MainConstruct construct) : base(construct)
        {
            _breadboardTask = new BreadboardSequencedTask();
            _AiBreadboardTask = new AiBreadboardSequencedTask();
            _pidTask = new PIDGP.PidSequencedTask();
            // The three task objects live for the whole module and are reused for every step; only
            // their contents change through Add and Remove.
            _combinedTask = new CombinedThreadTaskParallel(new IThreadTask[]
            {
                _breadboardTask,
                _AiBreadboardTask,
                _pidTask
            });
        }

        public override void LinkUpExternallyAfterBlocksInitialising()
        {
            base.LinkUpExternallyAfterBlocksInitialising();
            // The combined task is added, not the three separate tasks, so the sequence sees them
            // as a single entry.
            SequentialTaskStore.AddTask(_construct.AiPropulsionPhysicsSequence, 1, _combinedTask);
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.PreClean)
            {
                SequentialTaskStore.RemoveTask(_construct.AiPropulsionPhysicsSequence, _combinedTask);
            }
        }

        public void Add(BreadBoard breadboard)
        {
            _breadboardTask.Add(breadboard);
        }

        public void Remove(BreadBoard breadboard)
        {
            _breadboardTask.Remove(breadboard);
        }

        public void Add(AiBreadboard aiBreadboard)
        {
            _AiBreadboardTask.Add(aiBreadboard);
        }

        public void Add(PIDGP pid)
        {
            _pidTask.Add(pid);
        }

        public void Remove(AiBreadboard aiBreadboard)
        {
            _AiBreadboardTask.Remove(aiBreadboard);
        }

        public void Remove(PIDGP pid)
        {
            _pidTask.Remove(pid);
        }

        private BreadboardSequencedTask _breadboardTask;

        private AiBreadboardSequencedTask _AiBreadboardTask;

        private PIDGP.PidSequencedTask _pidTask;

        private CombinedThreadTaskParallel _combinedTask;

        /// <summary>
        /// Fans one time step out to several thread tasks at once and reports itself as a single
        /// IThreadTask. The tasks it holds can run concurrently on different threads.
        /// </summary>
        private class CombinedThreadTaskParallel : IThreadTask
        {
            public virtual bool HasToBeFinishedAtTheEndOfThePhase
            {
                get { return false; }
            }

            public virtual bool HasToBeFinishedAtTheEndOfTheFrame
            {
                get { return false; }
            }

            public CombinedThreadTaskParallel(params IThreadTask[] tasks)
            {
                _threadTasks =
                    new List<IThreadTask>(tasks);
            }

            public void Add(IThreadTask task)
            {
                _threadTasks.Add(task);
            }

            public void Remove(IThreadTask task)
            {
                _threadTasks.Remove(task);
            }

            public void Perform(ITimeStep dt)
            {
                // The step is kept in a field because PerformThreadTask is passed as a
                // one-argument method group. Every task therefore receives this same time step.
                _dt = dt;
                // Parallel.ForEach returns only after all tasks have finished. An exception from
                // any task comes back wrapped in an AggregateException.
                Parallel.ForEach(_threadTasks, PerformThreadTask);
            }

            private void PerformThreadTask(IThreadTask threadTask)
            {
                threadTask.Perform(_dt);
            }

            private List<IThreadTask> _threadTasks;

            private ITimeStep _dt;
        }
    }
}
