using SeltaVel.Core.Serialisation;
using UnityEngine;

/// <summary>
/// Holds curves edited in the scene; the last instance to wake becomes Instance. The scene's curves are not in the
/// tree: each is the empty curve the engine gives a serialised field that holds no keys (it evaluates to 0).
/// </summary>
public class EngineSplines : MonoBehaviour
{
    [SerializeField]
    public AnimationCurve AdventureAngleCurve = new AnimationCurve();
    [SerializeField]
    public AnimationCurve AdventureNaturalReserveCurve = new AnimationCurve();
    [SerializeField]
    public AnimationCurve AdventureWarpAltitude = new AnimationCurve();

    public static EngineSplines Instance;

    public void Awake()
    {
        // A later instance replaces the earlier one, and Instance is null until some instance has
        // woken.
        Instance = this;
    }
}
