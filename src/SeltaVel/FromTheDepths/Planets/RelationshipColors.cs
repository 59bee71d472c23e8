/*
 * Maps a relationship value to a colour band.
 */
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets
{
	public static class RelationshipColors
	{
		/// <summary>
		/// The bands are: below 0 red, 0 up to 25 grey, 25 to 50 inclusive blue, and above 50
		/// green. So 50 gives blue and 50.1 gives green. NaN fails every comparison and ends up
		/// blue.
		/// </summary>
		public static Color GetColor(float r, float alpha)
		{
			Color color = Color.grey;
			if (r < 0f)
			{
				color = Color.red;
			}
			else if (r < 25f)
			{
				color = Color.grey;
			}
			else if (r > 50f)
			{
				color = Color.green;
			}
			else
			{
				color = Color.blue;
			}
			color.a = alpha;
			return color;
		}
	}
}
