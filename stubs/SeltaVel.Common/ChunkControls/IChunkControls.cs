// Replacement for the framework's IChunkControls, written from its callers.
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Constructs.Modules.Main.ChunkControls;

namespace SeltaVel.Common.ChunkControls
{
	/// <summary>
	/// The controls of how a construct's chunks are shown.
	/// </summary>
	public interface IChunkControls : IChunkControlsRestricted
	{
		SpecialBuildView SpecialView { get; }
		bool ShrinkMeshes { get; }
		Limits XViewLimits { get; }
		Limits YViewLimits { get; }
		Limits ZViewLimits { get; }
		void SetSpecialView(SpecialBuildView view);
		void ToggleSpecialView();
		void ToggleShrink();
		void SetLodEnabled(bool enabled);
		void SetSecondCamLodEnabled(bool enabled);
		bool UpdateMeshesOncePerFrame();
		bool AreLimitsChanged();
	}
}
