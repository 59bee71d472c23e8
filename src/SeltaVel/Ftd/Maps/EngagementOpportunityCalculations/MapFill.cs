/*
 * The work stack for one section's flood fill. It carries the shared MapEngagementInfo and an
 * inclusive cell rectangle that the fill operations must stay inside.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Recursion;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using UnityEngine.UI;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class MapFill : StackWithStackable<MapFillOperation>
	{
		public MapFill(MapEngagementInfo info, int xMin, int xMax, int yMin, int yMax) : base(5000)
		{
			this.Info = info;
			this.XMin = xMin;
			this.XMax = xMax;
			this.YMin = yMin;
			this.YMax = yMax;
		}

		public MapEngagementInfo Info;

		public int XMin { get; }

		public int XMax { get; }

		public int YMin { get; }

		public int YMax { get; }

		/// <summary>
		/// Inclusive at both ends, matching the section limits from GetXYLimits.
		/// </summary>
		public bool CheckBounds(int onePlus, int twoPlus)
		{
			return onePlus >= this.XMin && onePlus <= this.XMax && twoPlus >= this.YMin && twoPlus <= this.YMax;
		}
	}
}
