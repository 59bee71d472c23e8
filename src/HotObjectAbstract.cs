/*
 * Base for heat sources tied to a construct. Temperature rises through AddUsage and falls each
 * frame through AutomaticCoolingAndHeating, which applies any autorun usage first. The direction
 * weightings from SetWeightings, together with TotalTemperatureWeighting, decide how the
 * temperature feeds the face and body heat that HeatProfile sums. The string members turn
 * temperature, source block and weightings into localised text for display.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public abstract class HotObjectAbstract : IHotObject
{
    /// <summary>
    /// Shared by all instances and loaded once by the static constructor.
    /// </summary>
    public static ILocFile _locFile;

    static HotObjectAbstract()
    {
        _locFile = Loc.GetFile("Modules_Main_Heat_HotObjectAbstract");
    }

    public bool Registered { get; set; }

    public float Temperature { get; set; }

    public float CoolingFractionPerSecond { get; set; }

    public float TemperatureIncreaseUnderFullUsagePerSecond { get; set; }

    public virtual string SourceString => HasABlockAssociated ? Block.item.DisplayName.ToString() : "";

    public virtual string TemperatureString => _locFile.Format("String_Temperature", "Temperature: {0}{1}C", Rounding.R0(Temperature), "°");

    public virtual string FormattedTemperatureString => _locFile.Format("String_TemperatureFormatted", "Temperature: <<{0}{1}C>>", Rounding.R0(Temperature), "°");

    /// <summary>
    /// False once the block is gone or no longer alive. This also empties SourceString and makes
    /// HeatProfile count the object whatever its depth.
    /// </summary>
    public virtual bool HasABlockAssociated
    {
        get
        {
            if (Block != null)
            {
                return Block.IsAlive;
            }

            return false;
        }
    }

    public Block Block { get; set; }

    public Vector3 LeftDownBackWeighting { get; set; }

    public Vector3 RightUpFrontWeighting { get; set; }

    public float TotalTemperatureWeighting { get; set; }

    public float AutorunLevel { get; set; }

    public void AutomaticCoolingAndHeating()
    {
        // Autorun heat goes in before cooling, so this frame's added heat is cooled in the same
        // step.
        if (AutorunLevel > 0f)
        {
            AddUsage(AutorunLevel);
        }

        // Cooling is a fraction per second scaled by frame time. With 0.1 per second and a 0.02 s
        // frame, the temperature is multiplied by 0.998.
        Temperature *= 1f - GameTimer.Instance.DeltaTimeCache * CoolingFractionPerSecond;
    }

    public void CleanUp()
    {
        Block = null;
    }

    public void AddUsage(float usage)
    {
        // Usage is clamped to 0..1, so full usage adds TemperatureIncreaseUnderFullUsagePerSecond
        // per second and negative usage adds nothing.
        usage = Mathf.Clamp01(usage);
        Temperature += usage * TemperatureIncreaseUnderFullUsagePerSecond * GameTimer.Instance.DeltaTimeCache;
    }

    public void AddUsage(float usage, float dt)
    {
        // Same as the overload above, but with an explicit time step in place of the frame's
        // cached delta.
        usage = Mathf.Clamp01(usage);
        Temperature += usage * TemperatureIncreaseUnderFullUsagePerSecond * dt;
    }

    public void SetWeightings(Vector3 mainLocalDirection)
    {
        // Negative components go to LeftDownBack as positive values and positive components go to
        // RightUpFront, as in HotEvent.
        LeftDownBackWeighting = new Vector3(Mathf.Max(0f - mainLocalDirection.x, 0f), Mathf.Max(0f - mainLocalDirection.y, 0f), Mathf.Max(0f - mainLocalDirection.z, 0f));
        RightUpFrontWeighting = new Vector3(Mathf.Max(mainLocalDirection.x, 0f), Mathf.Max(mainLocalDirection.y, 0f), Mathf.Max(mainLocalDirection.z, 0f));
    }

    public virtual string DirectionString
    {
        get
        {
            // Weightings of exactly zero mean the object feeds only body heat. The message then
            // reports TotalTemperatureWeighting as an unrounded percentage.
            if (LeftDownBackWeighting == Vector3.zero && RightUpFrontWeighting == Vector3.zero)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_IncreasesInBodyTemperature", "Contributing {0}% to increases in body temperature", TotalTemperatureWeighting * 100f);
                }

                return _locFile.Get("Return_NotContributing", "Not contributing anything to temperature. Is there an error?", true);
            }

            // Faces are checked in the order front, back, right, left, top, underside, and only
            // the first weighting above 0.001 is named. A RightUpFront of (0.5,0,0.5) therefore
            // reports front only.
            float threshold = 0.001f;
            if (RightUpFrontWeighting.z > threshold)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_FrontTemperature", "Contributing to front temperature, with an additional body temperature contribution of {0}%.", Mathf.Round(TotalTemperatureWeighting * 100f));
                }

                return _locFile.Get("Return_FrontTemperature2", "Contributing to front temperature.", true);
            }

            if (LeftDownBackWeighting.z > threshold)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_BackTemperature", "Contributing to back temperature, with an additional body temperature contribution of {0}%.", Mathf.Round(TotalTemperatureWeighting * 100f));
                }

                return _locFile.Get("Return_BackTemperature2", "Contributing to back temperature.", true);
            }

            if (RightUpFrontWeighting.x > threshold)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_RightTemperature", "Contributing to right temperature, with an additional body temperature contribution of {0}%.", Mathf.Round(TotalTemperatureWeighting * 100f));
                }

                return _locFile.Get("Return_RightTemperature2", "Contributing to right temperature.", true);
            }

            if (LeftDownBackWeighting.x > threshold)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_LeftTemperature", "Contributing to left temperature, with an additional body temperature contribution of {0}%.", Mathf.Round(TotalTemperatureWeighting * 100f));
                }

                return _locFile.Get("Return_LeftTemperature2", "Contributing to left temperature.", true);
            }

            if (RightUpFrontWeighting.y > threshold)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_TopsideTemperature", "Contributing to topside temperature, with an additional body temperature contribution of {0}%.", Mathf.Round(TotalTemperatureWeighting * 100f));
                }

                return _locFile.Get("Return_TopsideTemperature2", "Contributing to topside temperature.", true);
            }

            if (LeftDownBackWeighting.y > threshold)
            {
                if (TotalTemperatureWeighting > 0f)
                {
                    return _locFile.Format("Return_UndersideTemperature", "Contributing to underside temperature, with an additional body temperature contribution of {0}%.", Mathf.Round(TotalTemperatureWeighting * 100f));
                }

                return _locFile.Get("Return_UndersideTemperature2", "Contributing to underside temperature.", true);
            }

            // Reached when the weightings are nonzero but every component is at or below the
            // threshold.
            return "";
        }
    }
}
