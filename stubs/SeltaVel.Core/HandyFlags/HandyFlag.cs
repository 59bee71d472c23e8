// Replacement for the framework's HandyFlag (process-wide switches), written from its callers.
using System;

namespace SeltaVel.Core.HandyFlags
{
	public static class HandyFlag
	{
		/// <summary>Whether terrain height counts; when false every point reports the full world depth.</summary>
		public static bool CareAboutTerrainHeight = true;
	}
}
