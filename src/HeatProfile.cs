using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using UnityEngine;

public class HeatProfile
{
    public float BodyHeatPerVolume { get; set; }

    public float TimeSinceCalculation => TimeOfCalculation.Since;

    public float BodyHeat { get; private set; }

    public GameTime TimeOfCalculation { get; } = new GameTime();

    /// <summary>
    /// Face totals start from 1 on each axis rather than zero, and heat is added on top.
    /// </summary>
    private Vector3 LeftDownBack = new Vector3(1f, 1f, 1f);

    private Vector3 RightUpFront = new Vector3(1f, 1f, 1f);

    public HeatProfile(List<IHotObject> hotBlocks, List<HotEvent> hotEvents, float totalFlareTemperature, float simpleHeat, float volumeOfConstruct)
    {
        // The calculation time is stamped first, and TimeSinceCalculation measures from this
        // stamp.
        TimeOfCalculation.Now();
        foreach (IHotObject hotBlock in hotBlocks)
        {
            BodyHeatPerVolume += hotBlock.Temperature * hotBlock.TotalTemperatureWeighting;
            // Blocks more than half a unit below the waves add nothing to the face totals, but
            // they still count toward body heat on the line above. Objects without a live block
            // always count.
            if (!hotBlock.HasABlockAssociated || hotBlock.Block.AltitudeAboveWaves > -0.5f)
            {
                LeftDownBack += hotBlock.LeftDownBackWeighting * hotBlock.Temperature;
                RightUpFront += hotBlock.RightUpFrontWeighting * hotBlock.Temperature;
            }
        }

        foreach (HotEvent hotEvent in hotEvents)
        {
            if (!hotEvent.EventOver)
            {
                float eventStrengthNow = hotEvent.EventStrengthNow;
                LeftDownBack += hotEvent.LeftDownBackWeighting * hotEvent.Temperature * eventStrengthNow;
                RightUpFront += hotEvent.RightUpFrontWeighting * hotEvent.Temperature * eventStrengthNow;
                BodyHeatPerVolume += hotEvent.Temperature * hotEvent.TotalTemperatureWeighting * eventStrengthNow;
            }
        }

        // Flares raise all six faces by the same amount and add nothing to body heat.
        LeftDownBack.x += totalFlareTemperature;
        LeftDownBack.y += totalFlareTemperature;
        LeftDownBack.z += totalFlareTemperature;
        RightUpFront.x += totalFlareTemperature;
        RightUpFront.y += totalFlareTemperature;
        RightUpFront.z += totalFlareTemperature;
        BodyHeatPerVolume += simpleHeat;

        if (volumeOfConstruct > 0f)
        {
            // Body heat is divided by volume to the 0.75 power, so a sum of 80 on a volume of 16
            // gives 80 / 8 = 10. A volume of zero or less gives zero body heat.
            BodyHeat = BodyHeatPerVolume / Mathf.Pow(volumeOfConstruct, 0.75f);
        }
        else
        {
            BodyHeat = 0f;
        }
    }

    public float HeatSeenFromThisLocalDirection(Vector3 dir)
    {
        // Negating the direction picks the opposite face. A dir of (0,0,1) becomes (0,0,-1), so
        // the result reads LeftDownBack.z. Each axis adds one face scaled by the size of that
        // component, so diagonal directions blend faces.
        dir = -dir;
        float faceHeat = 0f;
        if (dir.x < 0f)
        {
            faceHeat += (0f - LeftDownBack.x) * dir.x;
        }
        else if (dir.x > 0f)
        {
            faceHeat += RightUpFront.x * dir.x;
        }

        if (dir.y < 0f)
        {
            faceHeat += (0f - LeftDownBack.y) * dir.y;
        }
        else if (dir.y > 0f)
        {
            faceHeat += RightUpFront.y * dir.y;
        }

        if (dir.z < 0f)
        {
            faceHeat += (0f - LeftDownBack.z) * dir.z;
        }
        else if (dir.z > 0f)
        {
            faceHeat += RightUpFront.z * dir.z;
        }

        // Only body heat is scaled by the detection constant; the face totals are added as they
        // stand.
        return faceHeat + BodyHeat * GameConstants.IRDetectionRangePerKelvinBodyTemperature;
    }
}
