using SeltaVel.Core.Serialisation;
using UnityEngine;

/// <summary>
/// Holds curves edited in the scene; the last instance to wake becomes Instance.
/// </summary>
public class EngineSplines : MonoBehaviour
{
    [SerializeField]
    public AnimationCurve AdventureAngleCurve;
    [SerializeField]
    public AnimationCurve AdventureNaturalReserveCurve;
    [SerializeField]
    public AnimationCurve AdventureWarpAltitude;

    public static EngineSplines Instance;

    public void Awake()
    {
        // A later instance replaces the earlier one, and Instance is null until some instance has
        // woken.
        Instance = this;
    }
}
