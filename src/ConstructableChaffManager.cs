/*
 * Accumulates the chaff volume reported for a construct at one timestamp and turns it into a
 * detection range increase and an error factor.
 */
using UnityEngine;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;

[ConstructModule(typeof(IChaff), typeof(IChaffRestricted))]
public class ConstructableChaffManager : MainConstructModule, IChaff, IChaffRestricted, SeltaVel.Modding.IRestrictedModuleInterface, SeltaVel.Modding.IFullModuleInterface
{
    private const float _baseChaffReduction = 1000f;

    private const float _exponent = 1f / 3f;

    protected float LastTimeStamp;

    protected float Amount;

    public ConstructableChaffManager(MainConstruct construct)
        : base(construct)
    {
    }

    public void RegisterChaffVolume(float amount, float timeStamp)
    {
        // A new timestamp starts a fresh total, so reports sharing a timestamp add up and any
        // earlier total is discarded.
        if (LastTimeStamp != timeStamp)
        {
            Amount = 0f;
            LastTimeStamp = timeStamp;
        }
        Amount += amount;
    }

    public float GetChaffVolume()
    {
        // Volume counts only while the last report is no more than one time unit older than the
        // cached game time.
        if (Amount == 0f || LastTimeStamp < GameTimer.Instance.TimeCache - 1f)
        {
            return 0f;
        }
        return Amount;
    }

    public float GetChaffRangeIncrease()
    {
        return _baseChaffReduction * Mathf.Pow(GetChaffVolume(), _exponent);
    }

    public float GetChaffError()
    {
        // Error stays 0 while volume times the multiplier is at most 27. For example, 216 gives
        // 3/6 = 0.5, so 1/0.5 - 1 = 1.
        return 1f / Mathf.Min(1f, 3f / Mathf.Pow(GetChaffVolume() * DetectionConstants.ChaffStrengthMultiplier, _exponent)) - 1f;
    }

    protected override void CleanUp(SeltaVel.Common.Modules.CleanUpPhase phase)
    {
    }
}
