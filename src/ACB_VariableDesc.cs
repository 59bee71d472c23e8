/*
 * Describes one control-block variable: its range, rounding, unit, optional toggle list and
 * optional custom UI or display callbacks, all fixed at construction. The constructor derives the
 * range and default from the toggles when they are given. It forces a packed colour range for RGB
 * and RGBA units, then rounds Min, Max and Default to the chosen decimal places. Display, Round
 * and the Toggle methods read these fields. With toggles, a UI slider runs over toggle indices,
 * and ToggleSelect and ToggleUs convert between an index and a stored value. Static helpers unpack
 * a colour stored as one number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts;
using static SeltaVel.Ui.Layouts.TogglesFtD;
using UnityEngine;

public struct ACB_VariableDesc
{
    /// <summary>
    /// Shared by all descriptors for the unit labels looked up in GetUnitString.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("ControlBlock");

    public enum OnOff { Off = 0, On = 1 }
    public enum InOut { In = 0, Out = 1 }

    public readonly double Min;
    public readonly double Max;
    public readonly double Default;
    public readonly int DecimalPlaces;
    public readonly PhysicUnits Unit;
    public readonly string UnitAsString;

    public readonly bool IsValid;
    public bool IsColor => PhysicUnits.RGBA == this.Unit || PhysicUnits.RGB == this.Unit;
    public readonly Action<ScreenSegmentAbstract, Block, ACB_VariableValue> SpecificUI;
    public bool IsSpecificUI => this.SpecificUI !=null;

    public readonly Func<double, string> SpecificDisplay;
    public bool IsSpecificDisplay => this.SpecificDisplay != null;

    readonly string m_Format;
    /// <summary>
    /// For the Toggle methods, null and empty both mean no toggles; Display only checks for null.
    /// </summary>
    public readonly IList<OneToggleFtD> AllToggles; // If > 0 -> Use Toggle list

    public bool IsRGBA => PhysicUnits.RGBA == this.Unit;
    public bool IsRGB => PhysicUnits.RGB == this.Unit;

    public static readonly IList<OneToggleFtD> ON_OFF_TOGGLES = TogglesFtD.AutoGenerateToggles<OnOff>();
    public static readonly IList<OneToggleFtD> IN_OUT_TOGGLES = TogglesFtD.AutoGenerateToggles<InOut>();

    /// <summary>
    /// RGB and RGBA get fixed labels rather than localised ones; an unrecognised unit is logged and
    /// yields an empty string.
    /// </summary>
    static string GetUnitString(PhysicUnits TheUnit)
    {
        switch (TheUnit)
        {
            case PhysicUnits.None: return "";
            case PhysicUnits.Seconds: return _locFile.Get("Units_Seconds", "s");
            case PhysicUnits.Hours: return _locFile.Get("Units_Hours", "h");
            case PhysicUnits.Meters: return _locFile.Get("Units_Meters", "m");
            case PhysicUnits.MetersPerSecond: return _locFile.Get("Units_MetersPerSeconds", "m/s");
            case PhysicUnits.Degrees: return _locFile.Get("Units_Degrees", "°");
            case PhysicUnits.DegreesPerSecond: return _locFile.Get("Units_DegreesPerSecond", "°/s");
            case PhysicUnits.RadsPerSecond: return _locFile.Get("Units_RadsPerSecond", "rad/s");
            case PhysicUnits.Percent: return _locFile.Get("Units_Percent", "%");
            case PhysicUnits.RGB: return "RGB";
            case PhysicUnits.RGBA: return "RGBA";
            case PhysicUnits.RPM: return _locFile.Get("Units_RPM", "RPM");
            case PhysicUnits.CubeMeters: return _locFile.Get("Units_CubeMeters", "m³");
            default:
                AdvLogger.LogError("Unknown ACB physic unit '" + TheUnit.ToString() + "'", LogOptions.QuickDirty);
                return "";
        }
    }

    /// <summary>
    /// A packed colour keeps red in bits 17-22, green in bits 11-16 and blue in bits 5-10 as
    /// six-bit fields, with alpha in bits 0-4 as five bits; each channel is scaled back to the 0..1
    /// range.
    /// </summary>
    public static Color GetColor(double Value) { return new Color(GetRed(Value),GetGreen(Value),GetBlue(Value), GetAlpha(Value)); }
    public static float GetRed(double Value)
    {
        int IntValue = (int)Value;
        // Example: 0x7fffff gives 63 here, and 63 * 4 / 255 is about 0.988, so full scale never
        // quite reaches 1.
        int R6Bits = (IntValue >> (11 + 6)) & 0x3F;
        float R8Bits = R6Bits * 4f / 255f;
        return R8Bits;
    }
    public static float GetGreen(double Value)
    {
        int IntValue = (int)Value;
        int R6Bits = (IntValue >> 11) & 0x3F;
        float R8Bits = R6Bits * 4f / 255f;
        return R8Bits;
    }
    public static float GetBlue(double Value)
    {
        int IntValue = (int)Value;
        int R6Bits = (IntValue >> 5) & 0x3F;
        float R8Bits = R6Bits * 4f / 255f;
        return R8Bits;

    }
    public static float GetAlpha(double Value)
    {
        int IntValue = (int)Value;
        int R5Bits = IntValue & 0x1F;
        // Five bits times 8 gives at most 248, so the highest alpha is about 0.973.
        float R8Bits = R5Bits * 8f / 255f;
        return R8Bits;
    }

    /// <summary>
    /// Builds an RRGGBBAA hex string; RGB units always get an opaque FF alpha.
    /// </summary>
    public string GetHtmlColor(double Value)
    {
        int IntValue = (int)Value;
        int R6Bits = (IntValue >> (11 + 6)) & 0x3F;
        int G6Bits = (IntValue >> 11) & 0x3F;
        int B6Bits = (IntValue >> 5) & 0x3F;

        int R8Bits = R6Bits * 4;
        int G8Bits = G6Bits * 4;
        int B8Bits = B6Bits * 4;
        if (this.IsRGBA)
        {
            int A5Bits = IntValue & 0x1F;
            int A8Bits = A5Bits * 8;
            return $"{R8Bits:X2}{G8Bits:X2}{B8Bits:X2}{A8Bits:X2}";
        }
        else
        {
            return $"{R8Bits:X2}{G8Bits:X2}{B8Bits:X2}FF";
        }
    }
    public string GetHtmlColorTweaked(double Value)
    {
        int IntValue = (int)Value;
        int R6Bits = (IntValue >> (11 + 6)) & 0x3F;
        int G6Bits = (IntValue >> 11) & 0x3F;
        int B6Bits = (IntValue >> 5) & 0x3F;

        int R8Bits = R6Bits * 4;
        int G8Bits = G6Bits * 4;
        int B8Bits = B6Bits * 4;
        if (this.IsRGBA)
        {
            // Pulls alpha toward opaque: alpha 0 becomes a third of 255, 85 or hex 55, and the
            // maximum 248/255 becomes 250, hex FA.
            int A8Bits = (int)((1f - (1f - GetAlpha(Value)) / 1.5f) * 255);
            return $"{R8Bits:X2}{G8Bits:X2}{B8Bits:X2}{A8Bits:X2}";
        }
        else
        {
            return $"{R8Bits:X2}{G8Bits:X2}{B8Bits:X2}FF";
        }
    }

    /// <summary>
    /// Toggles override the caller's range, default, decimal places and unit. Suppose no toggles
    /// are given, the unit is not a colour, and the default InitDecimalPlaces of -1 is kept. The
    /// descriptor then ends up invalid, with Min, Max and Default left at 0.
    /// </summary>
    public ACB_VariableDesc(IList<OneToggleFtD> InitToggles, double InitMin = 0, double InitMax = 0, double InitDefault = 0, int InitDecimalPlaces = -1, PhysicUnits InitUnit = PhysicUnits.None, Action<ScreenSegmentAbstract, Block, ACB_VariableValue> specificUI = null, Func<double, string> specificDisplay = null)
    {
        this.SpecificDisplay = specificDisplay;
        this.SpecificUI = specificUI;
        this.AllToggles = InitToggles;
        this.Default = 0;
        if (AllToggles != null && AllToggles.Count > 0)
        {
            // Example: toggle values 5, 2 and 9 give Min 2 and Max 9, and the first entry, 5,
            // becomes the default.
            InitMin = double.MaxValue;
            InitMax = double.MinValue;
            foreach (var e in AllToggles)
            {
                if (InitMin > e.Value)
                    InitMin = e.Value;
                if (InitMax < e.Value)
                    InitMax = e.Value;
            }
            InitDefault = AllToggles[0].Value;
            InitDecimalPlaces = 0;
            InitUnit = PhysicUnits.None;
        }
        this.Unit = InitUnit;
        this.UnitAsString = GetUnitString(this.Unit);
        // Every field gets a value here because a struct constructor must assign all fields before
        // IsColor can read this.
        this.Min = 0;
        this.Max = 0;
        this.DecimalPlaces = 0;
        this.m_Format = string.Empty;
        this.IsValid = false;
        // Colours keep DecimalPlaces at 0 whatever was passed, so they are always valid, and their
        // range covers the 23 bits used by the packed fields.
        if (this.IsColor) // RGBA
        {
            InitMin = 0;
            InitMax = 0x7fffff;
        }
        else
        {
            this.DecimalPlaces = InitDecimalPlaces;
        }
        this.IsValid = (this.DecimalPlaces) >= 0;
        this.m_Format = "F" + this.DecimalPlaces.ToString();

        if (this.IsValid)
        {
            // Min and Max are set before Default because Round clamps to them.
            this.Min = System.Math.Round(InitMin, this.DecimalPlaces);
            this.Max = System.Math.Round(InitMax, this.DecimalPlaces);
            this.Default = this.Round(InitDefault);
        }
    }

    public string Display(double Value)
    {
        // An exact toggle match takes precedence over every other format; a value lying between
        // toggles falls through to the later branches.
        if (this.AllToggles != null)
        {
            for(int i = 0; i < AllToggles.Count; i++)
            {
                if (AllToggles[i].Value == Value)
                    return AllToggles[i].Name;
            }
        }
        if (this.IsSpecificDisplay)
        {
            return SpecificDisplay(Value) + this.UnitAsString;
        }
        else if (this.IsColor)
        {
            int IntValue = (int)Value;
            int R6Bits = (IntValue >> (11 + 6)) & 0x3F;
            int G6Bits = (IntValue >> 11) & 0x3F;
            int B6Bits = (IntValue >> 5) & 0x3F;

            // Colour channels are shown as whole percentages: a six-bit 63 is shown as 98.
            int R8Bits = (int)(R6Bits * 4f / 255f * 100); // Gross mais first have to devide by 255 all the color as it goes from 0 - 255
            int G8Bits = (int)(G6Bits * 4f / 255f * 100);
            int B8Bits = (int)(B6Bits * 4f / 255f * 100);
            if (this.IsRGBA)
            {
                int A5Bits = IntValue & 0x1F;
                int A8Bits = (int)(A5Bits * 8f / 255f * 100);
                return $"({R8Bits} ; {G8Bits} ; {B8Bits} ; {A8Bits})";
            }
            else
            {
                return $"({R8Bits} ; {G8Bits} ; {B8Bits})";
            }
        }
        else
            return Value.ToString(this.m_Format) + this.UnitAsString;
    }
    /// <summary>
    /// Rounds only when DecimalPlaces is non-negative, then clamps to Min and Max; with 1 place and
    /// a range of 0 to 10, 12.36 becomes 12.4 and then 10.
    /// </summary>
    public double Round(double Value)
    {
        double LocalValue = Value;
        if (this.DecimalPlaces >= 0)
        {
            LocalValue = System.Math.Round(Value, this.DecimalPlaces);
        }

        // ReSharper disable CompareOfFloatsByEqualityOperator
        if (LocalValue < this.Min)
            LocalValue = this.Min;
        else if (LocalValue > this.Max)
            LocalValue = this.Max;
        // ReSharper restore CompareOfFloatsByEqualityOperator
        return LocalValue;
    }

    /// <summary>
    /// Without toggles the slider works in raw values; with toggles it works in indices from 0 to
    /// Count-1, so these bounds are indices, not toggle values.
    /// </summary>
    public float ToggleMin()
    {
        if (this.AllToggles == null || this.AllToggles.Count == 0)
        {
            return (float)this.Min;
        }
        else
        {
            return 0f;
        }
    }

    public float ToggleMax()
    {
        if (this.AllToggles == null || this.AllToggles.Count == 0)
        {
            return (float)this.Max;
        }
        else
        {
            return this.AllToggles.Count() - 1f;
        }
    }

    public float ToggleStep()
    {
        if (AllToggles == null || this.AllToggles.Count == 0)
        {
            // The step is one unit of the last decimal place, for example 0.01 for 2 places.
            return 1 / Mathf.Pow(10, DecimalPlaces);
        }
        else
        {
            return 1f;
        }
    }

    public float ToggleDefault()
    {
        if (this.AllToggles == null || this.AllToggles.Count == 0)
        {
            return (float)this.Default;
        }
        else
        {
            // Index 0 is the first toggle, whose value the constructor took as Default.
            return 0f;
        }
    }

    public double ToggleSelect(float f)
    {
        if (this.AllToggles == null || this.AllToggles.Count == 0)
        {
            return f;
        }
        else
        {
            // The slider position is clamped and then truncated, so 1.7 selects toggle 1.
            f = Clamping.Clamp(f, 0f, AllToggles.Count - 1);
            return AllToggles[(int)f].Value;
        }
    }

    public string ToggleName(string name, double us)
    {
        if (this.AllToggles == null || this.AllToggles.Count == 0)
        {
            // Without toggles the label shows the raw value, with the unit in brackets when one
            // exists.
            if (string.IsNullOrEmpty(UnitAsString))
            {
                return $"{name}: {us}";
            }
            else
            {
                return $"{name}: {us} [{UnitAsString}]";
            }
        }
        else
        {
            // Picks the name of the toggle nearest the value; on a tie the earlier toggle is kept,
            // since the test is strictly less.
            double cDist = double.PositiveInfinity;
            string cRet = "";
            foreach(var e in this.AllToggles)
            {
                double Dist = Math.Abs(e.Value - us);
                if(Dist < cDist)
                {
                    cDist = Dist;
                    cRet = e.Name;
                }
            }
            return cRet;
        }
    }
    public float ToggleUs(double us)
    {
        if (this.AllToggles == null || this.AllToggles.Count == 0)
        {
            return (float)us;
        }
        else
        {
            // Returns the index of the nearest toggle, the counterpart of ToggleSelect; ties keep
            // the earlier index.
            float CurrentDistance = float.PositiveInfinity;
            int ICurrentDistance = 0;
            int i = 0;
            foreach(var e in this.AllToggles)
            {
                float NewDistance = Math.Abs(e.Value- (float)us);
                if(NewDistance < CurrentDistance)
                {
                    CurrentDistance = NewDistance;
                    ICurrentDistance = i;
                }
                i++;
            }
            return ICurrentDistance;
        }
    }
}
