/*
 * Holds one input: a stimulus direction and a strength the constructor clamps into 0..1, so 1.7
 * becomes 1 and -0.2 becomes 0.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class InstaData
{
    public float InputStrength { get; set; } = 0f;
    public StimulusDirection InputReceived { get; set; } = StimulusDirection.None;

    public InstaData(StimulusDirection dir, float strength) {
        InputReceived = dir;
        InputStrength = Mathf.Clamp01(strength);
    }
}
