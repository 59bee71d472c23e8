/*
 * Visible-band view: drawn green, raises any global position below y = 0 to zero, and takes each
 * direction's value from the construct's visible-band range.
 */
using UnityEngine;

public class VisibleCardiodView : CardiodAbstract
{
    public VisibleCardiodView(MainConstruct C)
    {
        this.C = C;
        Color = Color.green;
    }

    protected override Vector3 LimitGlobalPosition(Vector3 GP)
    {
        GP.y = Mathf.Max(0f, GP.y);
        return GP;
    }

    protected override float ActuallyPerformCalculation(Vector3 localDirection, Vector3 globalDirection)
    {
        return C.AssessVisibleBandRange(globalDirection, true);
    }
}
