using System;

namespace SeltaVel.Ftd.Avatar.Build
{
	/// <summary>
	/// Guids of items the game falls back on by name.
	/// </summary>
	public static class ItemIdentifiers
	{
		/// <summary>
		/// The wood block: the item used when a saved item cannot be read (the same Guid the
		/// blueprint loaders fall back on).
		/// </summary>
		public static readonly Guid woodBlock = new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73");
	}
}
