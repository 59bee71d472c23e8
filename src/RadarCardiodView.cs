/*
 * Radar view: drawn cyan, raises any global position below y = 0 to zero, and takes each
 * direction's value from the construct's active radar range.
 */
using UnityEngine;

public class RadarCardiodView : CardiodAbstract
{
    public RadarCardiodView(MainConstruct C)
    {
        this.C = C;
        Color = Color.cyan;
    }

    protected override Vector3 LimitGlobalPosition(Vector3 GP)
    {
        GP.y = Mathf.Max(0f, GP.y);
        return GP;
    }

    protected override float ActuallyPerformCalculation(Vector3 localDirection, Vector3 globalDirection)
    {
        return C.AssessActiveRadarRange(globalDirection);
    }
}
