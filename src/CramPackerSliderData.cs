public class CramPackerSliderData
{
    public int CompactorRatio { get; set; }

    public int HardenerRatio { get; set; }

    public int ExpRatio { get; set; }

    public int FragRatio { get; set; }

    public int EmpRatio { get; set; }

    /// <summary>
    /// If every ratio is zero, the sum is zero and every computed target becomes NaN.
    /// </summary>
    public int Sum => CompactorRatio + HardenerRatio + ExpRatio + FragRatio + EmpRatio;
}
