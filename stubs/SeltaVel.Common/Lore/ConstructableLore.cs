// Replacement for the framework's ConstructableLore, written from its callers.
using SeltaVel.Common.Modules;
using SeltaVel.Core.Types;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// The lore module of a construct: its labels, shown or hidden together, within the
	/// construct's extent.
	/// </summary>
	public abstract class ConstructableLore<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, ILore
	{
		protected ConstructableLore(TConstruct construct) : base(construct)
		{
		}

		public abstract Vector3i MinSize { get; }

		public abstract Vector3i MaxSize { get; }

		public LorePackages Lore { get; } = new LorePackages();

		public bool AllowLore { get; private set; } = true;

		public void ToggleLore()
		{
			AllowLore = !AllowLore;
		}

		public void Remove(Lore package)
		{
			Lore.Remove(package);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				Lore.RemoveAllPackages();
			}
		}
	}
}
