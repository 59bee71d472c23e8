// Replacement for the framework's DotSet, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ButtonsAndBars
{
	/// <summary>The dots over one thing in the world, shown when the camera is within range.</summary>
	public class DotSet<T>
	{
		public readonly List<Dot<T>> Dots = new List<Dot<T>>();

		public float Range = DotRanges.VehicleTypicalRange;

		public DotSet(params Dot<T>[] dots)
		{
			Dots.AddRange(dots);
		}

		public void Add(Dot<T> dot)
		{
			Dots.Add(dot);
		}

		/// <summary>Drops the dots when their thing goes away; hands back null for the holder to drop its reference.</summary>
		public DotSet<T> CleanUp()
		{
			Dots.Clear();
			return null;
		}

		/// <summary>The dots that would be drawn for the subject at the position; the stand-in GUI draws nothing.</summary>
		public List<Dot<T>> Draw(DrawOptions options, T subject, Vector3 position)
		{
			List<Dot<T>> shown = new List<Dot<T>>();
			if (options != null && !options.DrawDots)
			{
				return shown;
			}
			foreach (Dot<T> dot in Dots)
			{
				if (dot.Displayed(subject))
				{
					shown.Add(dot);
				}
			}
			return shown;
		}
	}
}
