// Replacement for the framework's ILoreRestricted, written from its callers.

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// A construct's lore labels, and whether they are shown.
	/// </summary>
	public interface ILoreRestricted
	{
		LorePackages Lore { get; }
		bool AllowLore { get; }
		void ToggleLore();
		void Remove(Lore package);
	}
}
