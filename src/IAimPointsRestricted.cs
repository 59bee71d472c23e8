/*
 * Exposes a RandomSelection of aim points, plus a priority-based pick and a random pick, each
 * taking an AIAimPointSelection.
 */
using SeltaVel.Core.Widgets;
using SeltaVel.Modding;

public interface IAimPointsRestricted : IRestrictedModuleInterface
{
	RandomSelection<AimPoint> AimPoints { get; }

	AimPoint GetAimPointBasedOnPriority(AIAimPointSelection AimPointCard);

	AimPoint GetRandomAimPoint(AIAimPointSelection AimPointCard);
}
