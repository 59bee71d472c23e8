using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

/// <summary>
///     Abstract base class for deferred floats.
///     <br />
///     This prevents situations as this one:<br />
///     We assume 100 units of energy, and 5 subsystems with a demand of 30 energy units each.<br />
///     When assuming perfect synchronity the first subsystem takes its half and sets energy to 70, the second takes 30 and
///     sets energy to 40.<br />
///     When the third is accessing it will still see the energy as 100 if he accesses it before the second write occured.
///     <br />
///     <br />
///     This is ensured in the following way:<br />
///     During runtime in Normal Mode all reads and writes update both private floats<br />
///     (currentValue and nextValue). The main variable (finalValue) remains untouched.
///     <br />
///     In Fixed updates (ensured by being registered for the last fixed update)<br />
///     all subsystems update the final variables values at once by setting it to nextValue.
/// </summary>
public abstract class AbstractDeferredFloat
{
    /// <summary>
    ///     Stores the value the float is set to at the time of setting a value.
    /// </summary>
    public abstract float Value { get; protected set; }

    /// <summary>
    ///     Stores the value the float will be set to after it has been equalized. <br />
    ///     In Dummy mode this is also the case of returning the float, in other modes returning by convert to float will give
    ///     you the Value.
    /// </summary>
    public abstract float Current { get; }

    /// <summary>
    ///     Enables the float which forces the float to be updated upon equalizing. Add this next to every change of value.
    ///     Disabling a float works the same way - the value will not be updated after equalizing. The rational is that you have
    ///     to chance to disable values during fixed update and changes in the unsynced UI mode will be ignored during game
    ///     update.
    /// </summary>
    public abstract void Enable();

    /// <summary>
    ///     Disables the float which forces the float to be not updated upon equalizing. Add this next to every change of value.
    ///     Disabling a float works the same way - the value will not be updated after equalizing. The rational is that you have
    ///     to chance to disable values during fixed update and changes in the unsynced UI mode will be ignored during game
    ///     update.
    /// </summary>
    public abstract void Disable();

    /// <summary>
    ///     Add the given amount to the current value.
    /// </summary>
    /// <param name="valueToAdd">The value to add.</param>
    public abstract void Add(float valueToAdd);

    /// <summary>
    ///     Substracts the value to the next round after all other systems using deferred values have performed. In regular
    ///     float usage this is the same as "value -= take".<br />
    ///     THIS DOES NOT  perform checks for 0-underflow. Any driver of this float needs to check if the value is above 0 before using it
    /// </summary>
    /// <param name="valueToTake">The amount to substract.</param>
    public abstract float Take(float valueToTake);

    /// <summary>
    /// The base type is always enabled; types that register for equalizing override this.
    /// </summary>
    public virtual bool Enabled
    {
       get { return true; }
    }
    /// <summary>
    ///     Updates the main variable Value (see class doc for further details).
    /// </summary>
    public virtual void Equalize(ITimeStep dt)
    {
    }

    /// <summary>
    ///     Sets value to 0. Aware that this sets the current value to 0 as well, so other subsystems using the same deferred
    ///     float should have been executed before you call this.
    /// </summary>
    public virtual void SetTo0()
    {
        // Take returns any excess above Current, which is zero here, so the value lands at exactly
        // 0.
        Take(Current);
    }

    /// <summary>
    ///     An automatic convert to return Value.<br />
    ///     This allows us to comfortably pass DeferredFloats to functions as regular floats.
    /// </summary>
    /// <param name="theValue">The deferred float to convert.</param>
    public static implicit operator float(AbstractDeferredFloat theValue)
    {
        // Returns the settled Value, not Current, so readers get last step's figure.
        return theValue.Value;
    }

    #region Backwards compatabilty calls to .Value

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }

    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    public override string ToString()
    {
        return Value.ToString("0.##");
    }

    #endregion
}

/// <summary>
///     Dummy deferred float which uses AbstractDeferredFloat but with no actual deference
/// </summary>
public class DummyDefferedFloat : AbstractDeferredFloat
{
    public DummyDefferedFloat(float initValue = 0)
    {
        // The starting value is set directly, with no NaN check.
        Value = initValue;
    }

    //we do not allow outside setting of Value, hence it is separated (we could also do set with exception?)
    public override float Value { get; protected set; }

    public override float Current { get { return Value; } }

    public void Set(float value)
    {
        Value = value;
    }
    public override void Enable()
    {
    }
    public override void Disable()
    {
    }

    public override void Add(float valueToAdd)
    {
        // NaN and infinity are logged and dropped, leaving the value unchanged.
        if (float.IsNaN(valueToAdd))
            AdvLogger.LogError("Trying to add a NaN to the dummy deferred float");
        else if (float.IsInfinity(valueToAdd))
            AdvLogger.LogError("Trying to add a Infinity to the dummy deferred float");

        else
            Value += valueToAdd;
    }

    public override float Take(float valueToTake)
    {
        if (float.IsNaN(valueToTake))
            AdvLogger.LogError("Trying to take a NaN from the dummy deferred float");
        else if (float.IsInfinity(valueToTake))
            AdvLogger.LogError("Trying to take a Infinity from the dummy deferred float");
        else
        {
            // Clamps at 0 and returns the amount that could not be met. Example: 5 minus 8 leaves
            // 0 and returns 3.
            Value -= valueToTake;
            //we may take too much, in this case we underflow and return the underflow
            if (Value < 0f)
            {
                var underflow = -Value;
                Value = 0;
                return underflow;
            }
        }
        return 0f;
    }
}

/// <summary>
///     Null float which returns setting changges and returns nothing, while its sets its value to 0
/// </summary>
public class VoidDefferedFloat : AbstractDeferredFloat
{
    /// <summary>
    /// Always reads as zero and ignores Add.
    /// </summary>
    public override float Current { get { return 0; } }

    public override void Enable()
    {
    }
    public override void Disable()
    {
    }

    public override void Add(float valueToAdd)
    {
    }

    //we return that we do not use anything
    public override float Take(float valueToTake)
    {
        // Returns the full request as unmet, so callers see that nothing was supplied.
        return valueToTake;
    }

    public override float Value { get; protected set; } = 0;
}
