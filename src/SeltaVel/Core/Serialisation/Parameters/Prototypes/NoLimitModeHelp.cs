/*
 * ClampsAbove defers to ClampsBelow, so a mode that does not clamp below never clamps above. The
 * five modes listed in ClampsAbove clamp below only, and every mode that is in neither list clamps
 * both ends.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Which ends of a range a NoLimitMode holds a value to.
	/// </summary>
	public static class NoLimitModeHelp
	{
		public static bool ClampsBelow(this NoLimitMode mode)
		{
			switch (mode)
			{
				case NoLimitMode.NoLimit:
				case NoLimitMode.NoLimiting:
				case NoLimitMode.AlwaysNoLimit:
				case NoLimitMode.DoNothing:
					return false;
				default:
					return true;
			}
		}

		public static bool ClampsAbove(this NoLimitMode mode)
		{
			switch (mode)
			{
				case NoLimitMode.CanGoAboveButNotBelow:
				case NoLimitMode.MinOnly:
				case NoLimitMode.NoUpperLimit:
				case NoLimitMode.PositiveInfinity:
				case NoLimitMode.NoAssumptionWhatIsMaximum:
					return false;
				default:
					return ClampsBelow(mode);
			}
		}
	}
}
