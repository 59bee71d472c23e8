// Replacement for the framework's IPathfindCompletion, written from its callers.
using SeltaVel.Pathfinding.Internal;

namespace SeltaVel.Pathfinding.Requests
{
	/// <summary>
	/// Keeps a search within its limits and remembers how it ended: the goal node when it was
	/// reached, otherwise the node that came closest.
	/// </summary>
	public interface IPathfindCompletion<TNode>
	{
		void Reset();

		/// <summary>Counts one more iteration; false once the search may iterate no more.</summary>
		bool Iterate();

		/// <summary>True when this frame's share of iterations is used up.</summary>
		bool EnoughForOneFrame();

		PathfindCompletionStatus GetStatus();

		TNode NodeToUse();

		void RootOutBestNode(TNode node, float heuristic);

		void GoalAchieved(TNode node);

		void NoSolutionFound();
	}
}
