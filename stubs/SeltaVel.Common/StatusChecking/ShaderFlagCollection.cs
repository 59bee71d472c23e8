// Replacement for the framework's ShaderFlagCollection, written from its callers.
using System;

namespace SeltaVel.Common.StatusChecking
{
	/// <summary>
	/// The flags a block's shader shows it with.
	/// </summary>
	[Flags]
	public enum ShaderFlagCollection
	{
		None = 0,
		IsEndangered = 1,
		Warning = 2,
		SimpleHighlight = 4,
		FlagBrokeSubConnectionForbidden = 8,
		emissive = 16
	}
}
