// Replacement for the framework's Colors (colour helpers, and the small numbers that block colours carry for the shaders), written from its callers.
// The way the numbers are packed into a channel is this replacement's own: each channel keeps its colour to 1/255
// and carries a number from 0 to 15 below that.
using System;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Colors
	{
		const float Step = 1f / 255f;
		const int FlagLevels = 16;

		/// <summary>The channel's colour rounded down to a 1/255 step, with the flag (0 to 15) stored below the step.</summary>
		public static float EncodeColourChanel(float channel, int flag)
		{
			float clamped = Mathf.Clamp(channel, 0f, 254f / 255f);
			float colour = Mathf.Floor(clamped * 255f + 0.0001f) * Step;
			int clampedFlag = Math.Max(0, Math.Min(FlagLevels - 1, flag));
			return colour + (clampedFlag + 0.5f) * Step / FlagLevels;
		}

		/// <summary>The flag stored in a channel by EncodeColourChanel.</summary>
		public static int DecodeFlag(float channel)
		{
			float colour = Mathf.Floor(channel * 255f + 0.0001f) * Step;
			int flag = (int)((channel - colour) / Step * FlagLevels);
			return Math.Max(0, Math.Min(FlagLevels - 1, flag));
		}

		/// <summary>
		/// The colour as the shaders take it: red carries the material (none below 0 is stored as 0), green the shader
		/// flags, blue the camouflage flag, and alpha the light (emission) factor from 0 to 1.
		/// </summary>
		public static Color CleanUpColorBeforePassingOut(Color color, float lightFactor = 0f, int shaderFlags = 0, int material = -1, int camo = 1)
		{
			return new Color(
				EncodeColourChanel(color.r, Math.Max(0, material)),
				EncodeColourChanel(color.g, shaderFlags),
				EncodeColourChanel(color.b, camo),
				Mathf.Clamp01(lightFactor));
		}

		public static Color Vector3ToColor(Vector3 v)
		{
			return new Color(v.x, v.y, v.z);
		}

		public static Vector3 ColorToVector3(Color color)
		{
			return new Vector3(color.r, color.g, color.b);
		}

		/// <summary>Black on light colours, white on dark ones.</summary>
		public static Color ContrastColor(Color background)
		{
			float luminance = 0.299f * background.r + 0.587f * background.g + 0.114f * background.b;
			return luminance > 0.5f ? Color.black : Color.white;
		}
	}
}
