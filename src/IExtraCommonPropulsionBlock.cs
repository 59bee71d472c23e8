/*
 * Propulsion block with power scaling, yaw-pitch angle and effects that also builds extra console
 * UI.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ui.Consoles;

public interface IExtraCommonPropulsionBlock : IBlock, IAlive, IFlagState, IHasPropulsion, IPowerScale, IYawPitchAngle, IHasEffects
{
	void ExtraBuild(ConsoleUiScreen screen);
}
