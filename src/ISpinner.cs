/*
 * Changes a spinner across modes using a factor, a stimulus direction and a magnitude.
 */
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Timing;

public interface ISpinner
{
	void AllModeChange(float changeFactor, StimulusDirection dir, float dirMag);
}
