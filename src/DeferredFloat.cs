/*
 * Deferred float whose writes go to a working amount that is copied to the public Value once per
 * fixed update. With a main construct, Add and Take change _current, and Equalize publishes it as
 * Value; while the float is enabled, Equalize is registered on the scheduler's last fixed update.
 * Without a construct nothing is registered, and writes change Value at once. Add clamps the
 * result at zero, and Take returns whatever part of a request exceeded the available amount.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

/// <summary>
/// Subclass of AbstractDefferredFloat that provides on the fly changes. Does not store next value.
/// </summary>
public class DeferredFloat : AbstractDeferredFloat
{
    public override float Value { get; protected set; } = 0;

    public string Name { get; }

    private float _current = 0;

    private readonly MainConstruct _MC = null;

    public override float Current
    {
        // Without a construct nothing is deferred, so Value itself is the current amount.
        get { return _MC == null ? Value : _current; }
    }

    private bool _isEnabled = false;

    public override bool Enabled { get { return _isEnabled; } }

    public DeferredFloat(string theName, float initValue) : this(theName, null, initValue)
    {
    }

    /// <summary>
    /// A NaN initial value is replaced by 0, and _current starts equal to Value so the first
    /// Equalize changes nothing.
    /// </summary>
    public DeferredFloat(string theName, MainConstruct theMainConstruct = null, float initValue = 0)
    {
        if (float.IsNaN(initValue))
        {
            AdvLogger.LogError("Trying to initialise the deferred float with a NaN- using 0 instead.");
            Value = 0;
        }
        else
        {
            Value = initValue;
        }

        _current = Value;

        _MC = theMainConstruct;
        Name = theName;
        // Enable is called last, after _MC is set, so a float with a construct registers Equalize
        // straight away; without one, Enable returns early.
        Enable();
    }

    public override void Enable()
    {
        if (_MC == null) return;
        // This flag keeps Equalize from being registered twice on the scheduler.
        if (_isEnabled) return;
        _MC.SchedulerRestricted.RegisterForFixedUpdateLast(Equalize);
        _isEnabled = true;
    }

    public override void Disable()
    {
        if (_MC == null) return;
        if (!_isEnabled) return;
        _MC.SchedulerRestricted.UnregisterForFixedUpdateLast(Equalize);
        _isEnabled = false;
    }


    public override void Add(float valueToAdd)
    {
        if (float.IsNaN(valueToAdd))
            AdvLogger.LogError("Trying to add a NaN to the deferred float");
        else if (float.IsInfinity(valueToAdd))
            AdvLogger.LogError("Trying to add a Infinity to the deferred float");
        else if (Current + valueToAdd < 0)
        {
            // A result below zero clears the amount instead of going negative: Current 5 plus -8
            // gives 0, not -3, and the 3 is not reported back.
            if (_MC != null)
                _current = 0;
            else
                Value = 0;
        }
        else
        {
            if (_MC != null)
            {
                _current += valueToAdd;
                // The add still lands while disabled, but Equalize is not scheduled, so it does
                // not reach Value until the float is enabled again.
                if (!_isEnabled)
                    AdvLogger.LogError("Trying to modify a disabled deferred value, did you forget a 'Enable()' somewhere?");
            }
            else
            {
                Value += valueToAdd;
            }
            
        }        
    }

    //we may take too much, in this case we underflow and return the underflow
    public override float Take(float valueToTake)
    {
        // NaN or infinite requests are logged, leave the amount unchanged and return 0.
        if (float.IsNaN(valueToTake))
            AdvLogger.LogError("Trying to add a NaN to the deferred float");
        else if (float.IsInfinity(valueToTake))
            AdvLogger.LogError("Trying to add a Infinity to the deferred float");
        else
        {
            if (_MC != null)
            {
                // Over-taking empties the amount and returns the shortfall: with 10 available,
                // Take(15) sets it to 0 and returns 5.
                if (valueToTake > Current)
                {
                    var underflow = valueToTake - _current;
                    _current = 0;
                    return underflow;
                }
                _current -= valueToTake;
            }
            else
            {
                if (valueToTake > Current)
                {
                    var underflow = valueToTake - Value;
                    Value = 0;
                    return underflow;
                }
                Value -= valueToTake;
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs in the last fixed update, so reads of Value during a step see the total published at
    /// the end of the previous step.
    /// </summary>
    public override void Equalize(ITimeStep dt)
    {
        Value = _current;
    }
}
