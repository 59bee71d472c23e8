/*
 * Background colours that distinguish forces in play from forces out of play.
 */
using UnityEngine;

public static class UiHelper
{
	public static Color InPlayForceBackgroundColor = Color.cyan;

	public static Color OutOfPlayForceBackgroundColor = new Color(1f, 0.9f, 0.9f, 0.9f);
}
