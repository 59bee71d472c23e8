/*
 * Runtime parameters for one shell module: a type plus two generic float slots, P1 and P2, whose
 * meaning depends on the module type. Each named property reinterprets one slot for a specific
 * module. Most of these properties clamp on both read and write, so out-of-range stored values are
 * read back within range. VisibleFlareRealColor packs an RGB colour into the raw bytes of P1
 * instead of storing a number.
 */
using System;
using UnityEngine;
public class ShellModuleParams
{
    /// <summary>
    /// Scratch buffer reused by every EncodeColor call, so packing a colour allocates nothing.
    /// </summary>
    private static byte[] _tempArray = new byte[4];

    public ShellModuleType Type { get; set; } = ShellModuleType.PropellantCasing;

    public float P1 { get; set; } = 0.0f;

    public float P2 { get; set; } = 0.0f;

    public float TimedFuseLength
    {
        // The getter clamps too, so a P1 of 0 written directly reads as 0.05 s.
        get => Mathf.Clamp(this.P1, 0.05f, 60f);
        set => this.P1 = Mathf.Clamp(value, 0.05f, 60f);
    }

    public float FragConeAngle
    {
        get => Mathf.Clamp(this.P1, 1f, 180f);
        set => this.P1 = Mathf.Clamp(value, 1f, 180f);
    }

    public float FragElevationAngleOffset
    {
        get => Mathf.Clamp(this.P2, -90f, 90f);
        set => this.P2 = Mathf.Clamp(value, -90f, 90f);
    }

    public float PenetrationDepthLength
    {
        get => Mathf.Clamp(this.P1, 0.001f, 30f);
        set => this.P1 = Mathf.Clamp(value, 0.001f, 30f);
    }

    public float TimeSinceFirstSurface
    {
        get => Mathf.Clamp(this.P2, 0.001f, 30f);
        set => this.P2 = Mathf.Clamp(value, 0.001f, 30f);
    }

    public float AltitudeToExplodeAbove
    {
        // These altitude and proximity properties, and TracerWidth, pass the slot through without
        // any clamping.
        get => this.P1;
        set => this.P1 = value;
    }

    public float AltitudeToExplodeBelow
    {
        get => this.P2;
        set => this.P2 = value;
    }

    public float ProximityFuseDistance
    {
        get => this.P1;
        set => this.P1 = value;
    }

    public float HeContributionToSpecialHead
    {
        // A P1 of exactly 0, the default, reads as 1. Other values are clamped, so 0.005 reads as
        // 0.01.
        get => ((double)this.P1 == 0.0 ? 1f : Mathf.Clamp(this.P1, 0.01f, 1f));
        set => this.P1 = Mathf.Clamp(value, 0.01f, 1f);
    }

    public float AngleChangeBeforeExplode
    {
        get => Mathf.Clamp(this.P1, 0.01f, 180f);
        set => this.P1 = Mathf.Clamp(value, 0.01f, 180f);
    }

    public float TracerWidth
    {
        get => this.P2;
        set => this.P2 = value;
    }

    public Color VisibleFlareRealColor
    {
        get
        {
            // The colour lives in the raw bytes of P1, one byte each for r, g and b, in
            // BitConverter's machine byte order; alpha always comes back as 1.
            byte[] bytes = BitConverter.GetBytes(this.P1);
            return new Color((float)bytes[0] / (float)byte.MaxValue, (float)bytes[1] / (float)byte.MaxValue, (float)bytes[2] / (float)byte.MaxValue, 1f);
        }
        set => this.P1 = ShellModuleParams.EncodeColor(value);
    }

    public static float EncodeColor(Color theColorToEncode)
    {
        // Each channel is scaled to 0–255 and truncated, so r = 0.5 becomes 127; the fourth byte
        // is always 0.
        ShellModuleParams._tempArray[0] = (byte)((double)byte.MaxValue * (double)theColorToEncode.r);
        ShellModuleParams._tempArray[1] = (byte)((double)byte.MaxValue * (double)theColorToEncode.g);
        ShellModuleParams._tempArray[2] = (byte)((double)byte.MaxValue * (double)theColorToEncode.b);
        ShellModuleParams._tempArray[3] = (byte)0;
        return BitConverter.ToSingle(ShellModuleParams._tempArray, 0);
    }

    public float ShapedChargePenetrationCoefficient
    {
        get => Mathf.Clamp(this.P1, 0.5f, 1f);
        set => this.P1 = Mathf.Clamp(value, 0.5f, 1f);
    }

    public float PropellantAmount
    {
        // Same rule as HeContributionToSpecialHead: an unset P1 of 0 means the full amount, 1.
        get => ((double)this.P1 == 0.0 ? 1f : Mathf.Clamp(this.P1, 0.01f, 1f));
        set => this.P1 = Mathf.Clamp(value, 0.01f, 1f);
    }
}
