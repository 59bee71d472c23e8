// Replacement for the framework's flag test on ShaderFlagCollection, written from the callers of CheckFlag.

namespace SeltaVel.Common.StatusChecking
{
	public static class ShaderFlagCollectionExtensions
	{
		/// <summary>
		/// True when every flag of the given ones is set.
		/// </summary>
		public static bool CheckFlag(this ShaderFlagCollection flags, ShaderFlagCollection flag)
		{
			return (flags & flag) == flag;
		}
	}
}
