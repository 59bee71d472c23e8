// Replacement for the framework's ShaderFlagHelper (turns a block's shader flags into the one number the block shaders read), written from its callers.

namespace SeltaVel.Common.StatusChecking
{
	public static class ShaderFlagHelper
	{
		/// <summary>
		/// The shader shows one state at a time: the most important flag that is set, as a number
		/// from 1 (broken sub-connection) to 5 (emissive), or 0 for none. The flags about build
		/// problems (broken sub-connection, warning, endangered) show only in build mode.
		/// </summary>
		public static int Convert(ShaderFlagCollection flags, bool isBuildMode)
		{
			if (isBuildMode)
			{
				if (flags.CheckFlag(ShaderFlagCollection.FlagBrokeSubConnectionForbidden))
				{
					return 1;
				}
				if (flags.CheckFlag(ShaderFlagCollection.Warning))
				{
					return 2;
				}
				if (flags.CheckFlag(ShaderFlagCollection.IsEndangered))
				{
					return 3;
				}
			}
			if (flags.CheckFlag(ShaderFlagCollection.SimpleHighlight))
			{
				return 4;
			}
			if (flags.CheckFlag(ShaderFlagCollection.emissive))
			{
				return 5;
			}
			return 0;
		}
	}
}
