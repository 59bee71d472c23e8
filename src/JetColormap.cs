using UnityEngine;

/// <summary>
/// The "jet" colour scale: 0 is dark blue, rising through cyan, green and yellow to dark red at
/// 1. Values outside 0 to 1 keep the colour of the nearer end.
/// </summary>
public static class JetColormap
{
	public static float red(float value)
	{
		return Channel(value, 0.75f);
	}

	public static float green(float value)
	{
		return Channel(value, 0.5f);
	}

	public static float blue(float value)
	{
		return Channel(value, 0.25f);
	}

	/// <summary>
	/// Each channel is full over a band a quarter wide around its centre and falls to nothing a
	/// quarter further out on each side.
	/// </summary>
	private static float Channel(float value, float centre)
	{
		value = Mathf.Clamp01(value);
		return Mathf.Clamp01(1.5f - Mathf.Abs(4f * (value - centre)));
	}
}
