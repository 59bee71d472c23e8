/// <summary>
/// Fifteen slope shapes with Block at 7 in the middle. Each Neg member at n mirrors its plain twin
/// at 14 minus n; for example, Slope_3m is 1 and NegSlope_3m is 13.
/// </summary>
public enum Slopes
{
	Slope_4m,
	Slope_3m,
	Slope_2m,
	Slope_1m,
	DownSlope_2m,
	DownSlope_3m,
	DownSlope_4m,
	Block,
	NegDownSlope_4m,
	NegDownSlope_3m,
	NegDownSlope_2m,
	NegSlope_1m,
	NegSlope_2m,
	NegSlope_3m,
	NegSlope_4m
}
