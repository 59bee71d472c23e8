// Replacement for the framework's ILore, written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// A construct's lore module.
	/// </summary>
	public interface ILore : ILoreRestricted
	{
		Vector3i MinSize { get; }
		Vector3i MaxSize { get; }
	}
}
