/*
 * Blue cardioid view whose range in each direction is the construct's passive radar range, with
 * positions above zero height flattened to zero.
 */
using UnityEngine;

public class PassiveRadarCardiodView : CardiodAbstract
{
    public PassiveRadarCardiodView(MainConstruct C)
    {
        this.C = C;
        Color = UnityEngine.Color.blue;
    }

    protected override Vector3 LimitGlobalPosition(Vector3 GP)
    {
        GP.y = Mathf.Min(0f, GP.y);
        return GP;
    }

    protected override float ActuallyPerformCalculation(Vector3 localDirection, Vector3 globalDirection)
    {
        return C.AssessPassiveRadarRange(globalDirection);
    }
}
