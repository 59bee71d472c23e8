/*
 * Builds spawn positions for three placement modes. GetDelegate turns an enum value and up to
 * three float arguments into a parameterless delegate that calls the matching static method with
 * those captured values each time it is invoked. Each method fills a SpawnDelegateReturn with a
 * position and the mode that made it. The altitude modes also describe their first argument as
 * used, named Altitude, with a range of 0 to 10000 and a step of 10.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;

public enum SpawnDelgate
{
    GenericSea,
    GenericAirWithAltitudeOffset,
    CentredWithAltitude
}

public class SpawnOffsetDelegates : MonoBehaviour
{
    public delegate SpawnDelegateReturn DelegateFn();

    /// <summary>
    /// The lambdas capture one, two and three, so every invocation recomputes the result, and the
    /// random modes give a new position on each call. An enum value outside the three cases falls
    /// back to GenericSea.
    /// </summary>
    public static DelegateFn GetDelegate(SpawnDelgate eDelegate, float one, float two, float three)
    {
        switch (eDelegate)
        {
            case SpawnDelgate.GenericSea:
                return () => { return GenericSea(one, two,three); };
            case SpawnDelgate.GenericAirWithAltitudeOffset:
                return () => { return GenericAirWithAltitudeOffset(one,two,three); };
            case SpawnDelgate.CentredWithAltitude:
                return () => { return CentredWithAltitude(one,two,three); };
            default:
                return () => { return GenericSea(one,two,three); };
        }
    }

    /// <summary>
    /// Picks x and z from Aux.Rnd between -150 and 150 and keeps y at 0. None of the arguments are
    /// read, so no argument metadata is set.
    /// </summary>
    public static SpawnDelegateReturn GenericSea(float one, float two, float three)
    {
        SpawnDelegateReturn spawnDelegateReturn = new SpawnDelegateReturn();
        
        float x = Aux.Rnd.NextFloat(-150, 150);
        float z = Aux.Rnd.NextFloat(-150, 150);

        spawnDelegateReturn.Position = new Vector3(x, 0, z);
        spawnDelegateReturn.eDelegate = SpawnDelgate.GenericSea;
        return spawnDelegateReturn;
    }

    public static SpawnDelegateReturn GenericAirWithAltitudeOffset(float altitude, float two, float three)
    {
        SpawnDelegateReturn spawnDelegateReturn = new SpawnDelegateReturn();

        float x = Aux.Rnd.NextFloat(-150, 150);
        // Height scales with altitude: for an altitude of 100, y is drawn between 75 and 150.
        float y = Aux.Rnd.NextFloat(altitude*0.75f, altitude*1.5f);
        float z = Aux.Rnd.NextFloat(-150, 150);

        spawnDelegateReturn.Position = new Vector3(x, y, z);
        spawnDelegateReturn.eDelegate = SpawnDelgate.GenericAirWithAltitudeOffset;
        spawnDelegateReturn.FirstArg = altitude;
        spawnDelegateReturn.FirstArgMin = 0f;
        spawnDelegateReturn.FirstArgMax = 10000f;
        spawnDelegateReturn.FirstArgDelta = 10f;
        spawnDelegateReturn.FirstArgName = "Altitude";
        spawnDelegateReturn.FirstArgUsed = true;
        return spawnDelegateReturn;
    }
    
    /// <summary>
    /// Always returns the same point, straight above the origin at the given altitude, with no
    /// randomness.
    /// </summary>
    public static SpawnDelegateReturn CentredWithAltitude(float altitude, float two, float three)
    {
        SpawnDelegateReturn spawnDelegateReturn = new SpawnDelegateReturn();
        spawnDelegateReturn.Position = new Vector3(0, altitude, 0);
        spawnDelegateReturn.eDelegate = SpawnDelgate.CentredWithAltitude;
        spawnDelegateReturn.FirstArg = altitude;
        spawnDelegateReturn.FirstArgMin = 0f;
        spawnDelegateReturn.FirstArgMax = 10000f;
        spawnDelegateReturn.FirstArgDelta = 10f;
        spawnDelegateReturn.FirstArgName = "Altitude";
        spawnDelegateReturn.FirstArgUsed = true;
        return spawnDelegateReturn;
    }

}

/// <summary>
/// Carries a spawn result plus up to three described arguments. The methods above set only the
/// first, so SecondArgUsed and ThirdArgUsed stay false.
/// </summary>
public class SpawnDelegateReturn
{
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }

    public SpawnDelgate eDelegate { get; set; }

    public bool FirstArgUsed { get; set; }
    public string FirstArgName { get; set; }
    public float FirstArg { get; set; }
    public float FirstArgMin { get; set; }
    public float FirstArgMax { get; set; }

    public float FirstArgDelta { get; set; }
    public bool SecondArgUsed { get; set; }
    public string SecondArgName { get; set; }
    public float SecondArg { get; set; }
    public float SecondArgMin { get; set; }
    public float SecondArgMax { get; set; }
    public float SecondArgDelta { get; set; }

    public bool ThirdArgUsed { get; set; }
    public string ThirdArgName { get; set; }
    public float ThirdArg { get; set; }
    public float ThirdArgMin { get; set; }
    public float ThirdArgMax { get; set; }
    public float ThirdArgDelta { get; set; }
}
