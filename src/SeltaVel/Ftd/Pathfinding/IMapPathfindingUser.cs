/*
 * Accepts pathfinding orders at a chosen queue priority and reports whether it is running, or
 * running or still holding tasks.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;

namespace SeltaVel.Ftd.Pathfinding
{
	public interface IMapPathfindingUser
	{
		void RequestPathfind(Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> order, enumPathfindingRequestPriority priority);
		bool IsRunning { get; }
		bool IsRunningOrHasTasks { get; }
	}
}
