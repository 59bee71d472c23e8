// Replacement for the framework's update task pool (phases of jobs run in order each update), written from its callers.
using SeltaVel.Core.Threading.Pools;

namespace SeltaVel.Core.Timing
{
	public class TaskPool : IThreadPooler
	{
		public TaskPoolPhase[] Phases { get; }

		public TaskPoolPhase LastPhase => Phases[Phases.Length - 1];

		public TaskPool(int phaseCount)
		{
			Phases = new TaskPoolPhase[phaseCount];
			for (int i = 0; i < phaseCount; i++)
			{
				Phases[i] = new TaskPoolPhase();
			}
		}

		public void Run(ITimeStep dt)
		{
			foreach (TaskPoolPhase phase in Phases)
			{
				phase.Run(dt);
			}
		}
	}
}
