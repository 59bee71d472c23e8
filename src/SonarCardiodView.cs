/*
 * Sonar view: drawn blue, lowers any global position above y = 0 to zero, and takes each
 * direction's value from the construct's active sonar range.
 */
using UnityEngine;

public class SonarCardiodView : CardiodAbstract
{
    public SonarCardiodView(MainConstruct C)
    {
        this.C = C;
        Color = Color.blue;
    }

    protected override Vector3 LimitGlobalPosition(Vector3 GP)
    {
        GP.y = Mathf.Min(0f, GP.y);
        return GP;
    }

    protected override float ActuallyPerformCalculation(Vector3 localDirection, Vector3 globalDirection)
    {
        return C.AssessActiveSonarRange(globalDirection);
    }
}
