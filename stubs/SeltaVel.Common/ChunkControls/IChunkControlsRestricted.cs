// Replacement for the framework's IChunkControlsRestricted, written from its callers.
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Core.Types;

namespace SeltaVel.Common.ChunkControls
{
	/// <summary>
	/// How a construct is being shown: its special view, and which of it is cut away.
	/// </summary>
	public interface IChunkControlsRestricted
	{
		SpecialBuildView GetSpecialView();
		bool IsCutAway(Vector3i localPosition);
	}
}
