/*
 * Block that, on start, carries a visual named "Drive Wheel" at high close detail before running
 * the base start-up.
 */
using SeltaVel.Common.CarriedObjects;

public class MockWheel : Block
{
    public override void BlockStart()
    {
        WheelVisual = CarryThisWithUs(0, LevelOfDetail.HighClose);
        WheelVisual.SetName("Drive Wheel");
        base.BlockStart();
    }

    protected ICarriedObjectReference WheelVisual;
}
