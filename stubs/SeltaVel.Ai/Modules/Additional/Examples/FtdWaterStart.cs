// Replacement for the framework's FtdWaterStart, written from its callers.
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ai.Modules.Additional.Examples
{
	/// <summary>
	/// A water start for aircraft: while the vehicle is below the lower altitude limit it eases
	/// off the thrust and releases its balloons to lift it; between the limits it leaves the
	/// thrust to the other routines.
	/// </summary>
	public class FtdWaterStart : AdditionalAbsract
	{
		public VarVector2Pair AltitudeLimits { get; } = new VarVector2Pair(new Vector2(0f, 20f), 1f);

		public override void Run(ISectorTimeStep dt)
		{
			if (C == null)
			{
				return;
			}
			float altitude = C.CentreOfMass.y;
			if (altitude < AltitudeLimits.Lower)
			{
				C.SetRequest(AiControlType.ThrustForward, 0f);
				if (C.HasBalloonsToDeploy())
				{
					C.DeployAllBalloons();
				}
			}
		}
	}
}
