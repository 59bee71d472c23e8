/*
 * Runs a construct's drag calculation as a thread task. Each Perform hands the construct's water
 * level finder and game object to the drag module, and times the call when profiling is active.
 * FinishedWith turns the task into a no-op and drops both references.
 */
using SeltaVel.Common.Drag;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructables.Physics;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics
{
	public class DragCalcUpdateTask : IThreadTask
	{
		private bool _active = true;

		public DragCalcUpdateTask(MainConstruct construct, VehicleDragModule dragCalculator)
		{
			_construct = construct;
			_dragCalculator = dragCalculator;
		}

		public void Perform(ITimeStep dt)
		{
			if (_active)
			{
				float profilerMark = P.Active ? AbstractModule<PhysicsProfiler>.Instance.Drag.Start() : 0f;
				_dragCalculator.DoADragCalc(_construct.WaterLevelRestricted.WaterLevelFinder, _construct.GameObject);
				if (P.Active) AbstractModule<PhysicsProfiler>.Instance.Drag.Finish(profilerMark);
			}
		}

		public bool HasToBeFinishedAtTheEndOfThePhase { get; }

		public bool HasToBeFinishedAtTheEndOfTheFrame { get; }

		public void FinishedWith()
		{
			// This is cleared before the references, so a later Perform never reaches the nulled
			// fields.
			_active = false;
			_construct = null;
			_dragCalculator = null;
		}

		private MainConstruct            _construct;
		private VehicleDragModule _dragCalculator;
	}
}
