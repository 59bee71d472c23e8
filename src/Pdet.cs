/*
 * Detection chance held as Pd in 0..1. SeeIfDetected tests it against a fresh random draw on each
 * read.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;

public struct Pdet
{
    public bool WorthAdding => Pd > 0.1f;

    public bool SeeIfDetected => SeltaVel.Core.CSharp.RandomExtensions.NextFloat(Aux.Rnd, 0f, 1f) < Pd;

    public float Pd { get; }

    public float R50 { get; }

    public Pdet(float R50, float R, float f)
    {
        // Pd is half the square root of R50*f over R. With f = 1, an R equal to R50 gives 50%, and
        // an R of R50/4 gives 100%.
        Pd = Mathf.Clamp01(Mathf.Sqrt(R50 * f / Mathf.Max(1f, R)) * 0.5f);
        this.R50 = R50;
    }

    public Pdet(float Pd)
    {
        this.Pd = Mathf.Clamp01(Pd);
        R50 = 0f;
    }

    public override string ToString()
    {
        return Rounding.R0(Pd * 100f) + "%";
    }
}
