// Replacement for the framework's IClusterable (something grouped with others that are near enough to it), written from its callers and implementers.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Help.Clusterer
{
	public interface IClusterable<T>
	{
		/// <summary>Where the member is, for clustering.</summary>
		Vector3d ClusteringPosition { get; }

		/// <summary>The square of the distance within which the other member is in the same cluster.</summary>
		double GetSquareClusterDistance(T other);
	}
}
