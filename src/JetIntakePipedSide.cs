using SeltaVel.Core.Types;

public class JetIntakePipedSide : JetIntakePiped
{
    /// <summary>
    /// Direction indices 4 and 5 choose pipe slots 0 and 1; any other direction leaves the feeler's
    /// current slot unchanged, and positionIndex is ignored.
    /// </summary>
    public override void InspectFeelerBeforeDirection(JetFeeler feeler, Vector3i localDirection, int index, int positionIndex)
    {
        switch(index)
        {
            case 4:
                feeler.CurrentPipeIndex = 0;
                break;
            case 5:
                feeler.CurrentPipeIndex = 1;
                break;
            default:
                break;
        }
    }
}
