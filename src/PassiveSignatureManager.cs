using SeltaVel.Common.Modules;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using UnityEngine;

/// <summary>
/// Craft-wide noise and radio signatures, gathered over one frame and published the next.
/// </summary>
[ConstructModule(typeof(IPassiveSignature), typeof(IPassiveSignatureRestricted))]
public class PassiveSignatureManager : MainConstructModule, IPassiveSignature, IPassiveSignatureRestricted
{
    private float _lastUpdateTime = 0;
    private float _soundEventNoiseLevel = 0;

    /// <summary>
    /// Two buffers: additions gather in _newSignature, and Advance publishes them as Signature.
    /// </summary>
    private class SignatureManager
    {
        public float Signature = 0;
        private float _newSignature = 0;

        public void AddSignature(float amount)
        {
            _newSignature +=  amount;
        }
        
        public void Advance()
        {
            // Replaces the old total rather than adding to it, so sources must add again every
            // frame.
            Signature = _newSignature;
            _newSignature = 0;
        }
    }

    private SignatureManager _sonar = new SignatureManager();
    private SignatureManager _wireless = new SignatureManager();


    public PassiveSignatureManager(MainConstruct construct)
          : base(construct)
    {

    }

    /// <summary>
    /// Add sonar signature not yet known in this frame
    /// </summary>
    public void AddSonarSignature(float amount)
    {
        // Must run first so the addition goes into the new frame and not into a total that is
        // about to be cleared.
        MaybeAdvance();
        _sonar.AddSignature(amount);
    }

    public void AddSoundEvent(float amount)
    {
        MaybeAdvance();
        _soundEventNoiseLevel += amount;
    }

    /// <summary>
    /// Add wifi(ecm) signature not yet known in this frame
    /// </summary>
    public void AddWirelessSignature(float amount)
    {
        MaybeAdvance();
        _wireless.AddSignature(amount);
    }

    /// <summary>
    /// Get sonar signature. Bearing in mind that this is a very craft-wide thing, it could be that there are several contributers.
    /// </summary>
    public float GetSonarSignature()
    {
        MaybeAdvance();
        // Sound events are added on top of the per-frame sonar signature.
        return _sonar.Signature + _soundEventNoiseLevel;
    }

    /// <summary>
    /// Get wifi(ecm) signature
    /// </summary>
    public float GetWirelessSignature()
    {
        MaybeAdvance();
        return _wireless.Signature;
    }

    private void MaybeAdvance()
    {
        // Advancing should only happen once per frame
        var timeNow = GameTimer.Instance.TimeCache;
        // Runs only when game time has moved, so repeated calls in one frame advance once.
        if (timeNow > _lastUpdateTime)
        {
            _sonar.Advance();
            _wireless.Advance();

            // Update the noise level too.
            var timeDif = timeNow - _lastUpdateTime;
            // Applies the larger of the exponential and the linear drop, then clamps at zero.
            // Example: level 10 with a minimum drop of 2 gives at most 8.
            _soundEventNoiseLevel = Mathf.Max(0, Mathf.Min(_soundEventNoiseLevel * Mathf.Exp(-DetectionConstants.SoundEventDecayConstant * timeDif), _soundEventNoiseLevel - DetectionConstants.SoundEventMinimumDecayPerSecond * timeDif));
            
            _lastUpdateTime = timeNow;
        }
    }

    protected override void CleanUp(CleanUpPhase phase)
    {

    }
}
