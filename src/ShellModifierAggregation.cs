/*
 * Combines the stat multipliers of a shell's modules into one set of modifiers. The first module
 * acts as an overall multiplier, while the rest are averaged by length, with any shortfall below
 * minBodyCount times diameter padded by filler.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.AdvancedCannons;
using UnityEngine;

/// <summary>
/// Gathers the relative modifiers from all shell modules, and aggregates them together in a meaningful way.
/// </summary>
public class ShellModifierAggregation 
{
    public ShellModifierAggregation(List<ShellModule> things, float diameter, int minBodyCount = 2)
    {
        // The list must hold at least one module, or indexing throws.
        ShellModule first = things[0];

        float woodAP = first.RelativeArmourPiercing;
        float woodSpeed = first.RelativeSpeedModifier;
        float woodKinetic = first.RelativeKineticDamage;
        float woodInaccuracy = first.RelativeInaccuracyModifier;
        float woodHealth = first.HealthModifier;
        float totalLength = minBodyCount * diameter;
        float totalAP = 0;
        float totalSpeed = 0;
        float totalKinetic = 0;
        float totalInaccuracy = 0;
        float totalHealth = 0;

        float currentLength = 0;
        // Filler counts as 1 for every stat except speed, which it scales by 0.7.
        float lengthOfHity = 0.7f;

        for (int i = 1; i < things.Count; i++)
        {
            ShellModule part = things[i];
            float length = part.GetLength(diameter);

            totalAP += length * part.RelativeArmourPiercing;
            totalSpeed += length * part.RelativeSpeedModifier;
            totalKinetic += length * part.RelativeKineticDamage;
            totalInaccuracy += length * part.RelativeInaccuracyModifier;
            totalHealth += length * part.HealthModifier;
            
            currentLength += length;
        }


        // Example: diameter 0.2 and minBodyCount 2 give a length of 0.4; one part of length 0.2
        // with armour piercing 2 adds 0.4, filler adds 0.2, so the average is 0.6 / 0.4 = 1.5
        // before the first module's value multiplies it.
        if (currentLength < totalLength)
        {
            float woodLength = totalLength - currentLength;
            totalAP += woodLength;
            totalSpeed += woodLength * lengthOfHity;
            totalKinetic += woodLength;
            totalInaccuracy += woodLength;
            totalHealth += woodLength;
            currentLength = totalLength;
        }

        ApModifier = woodAP * (totalAP / currentLength);
        SpeedModifier = woodSpeed * (totalSpeed / currentLength);
        KineticModifier = woodKinetic * (totalKinetic / currentLength);
        InaccuracyModifier = woodInaccuracy * (totalInaccuracy / currentLength);
        HealthModifier = woodHealth * (totalHealth / currentLength);
    }

    public float ApModifier { get; }
    public float SpeedModifier { get; }
    public float KineticModifier { get; }
    public float HealthModifier { get; }
    public float InaccuracyModifier { get; }
}
