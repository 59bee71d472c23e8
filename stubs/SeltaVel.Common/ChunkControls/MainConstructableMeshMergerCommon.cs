// Replacement for the framework's MainConstructableMeshMergerCommon, written from its callers.
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Common.Modules;
using SeltaVel.Constructs.Modules.Main.ChunkControls;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.ChunkControls
{
	/// <summary>
	/// How a main construct's chunks are shown: the special view, shrinking, the parts cut away,
	/// and whether low detail is used for each camera.
	/// </summary>
	public abstract class MainConstructableMeshMergerCommon<TConstruct, TBlock, TBlockPart> : AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>, IChunkControls
	{
		private int _limitsSeen = -1;
		private int _limitsChanges;

		protected MainConstructableMeshMergerCommon(TConstruct construct) : base(construct)
		{
		}

		public SpecialBuildView SpecialView { get; set; } = SpecialBuildView.StandardView;

		public bool ShrinkMeshes { get; private set; }

		public bool LodEnabled { get; private set; } = true;

		public bool SecondCamLodEnabled { get; private set; } = true;

		public Limits XViewLimits { get; } = new Limits();

		public Limits YViewLimits { get; } = new Limits();

		public Limits ZViewLimits { get; } = new Limits();

		public SpecialBuildView GetSpecialView()
		{
			return SpecialView;
		}

		public void SetSpecialView(SpecialBuildView view)
		{
			SpecialView = view;
		}

		public virtual void ToggleSpecialView()
		{
			SpecialView = SpecialView == SpecialBuildView.StandardView ? SpecialBuildView.None : SpecialBuildView.StandardView;
		}

		public void ToggleShrink()
		{
			ShrinkMeshes = !ShrinkMeshes;
		}

		public void SetLodEnabled(bool enabled)
		{
			LodEnabled = enabled;
		}

		public void SetSecondCamLodEnabled(bool enabled)
		{
			SecondCamLodEnabled = enabled;
		}

		/// <summary>
		/// Called once a frame; true when the meshes must be built again.
		/// </summary>
		public virtual bool UpdateMeshesOncePerFrame()
		{
			return false;
		}

		/// <summary>
		/// Sets the range shown along each axis.
		/// </summary>
		public void SetViewLimits(int minX, int maxX, int minY, int maxY, int minZ, int maxZ)
		{
			XViewLimits.Set(minX, maxX);
			YViewLimits.Set(minY, maxY);
			ZViewLimits.Set(minZ, maxZ);
			_limitsChanges++;
		}

		/// <summary>
		/// True the first time it is asked after the view limits changed.
		/// </summary>
		public bool AreLimitsChanged()
		{
			if (_limitsSeen == _limitsChanges)
			{
				return false;
			}
			_limitsSeen = _limitsChanges;
			return true;
		}

		public bool IsCutAway(Vector3i localPosition)
		{
			return !XViewLimits.Contains(localPosition.x) || !YViewLimits.Contains(localPosition.y) || !ZViewLimits.Contains(localPosition.z);
		}

		/// <summary>
		/// Replaces a material by this construct's own instance of it where it has one.
		/// </summary>
		public virtual void GetInstancedMaterialIfNeeded(ComponentId materialDefinition, ref Material material)
		{
		}
	}
}
