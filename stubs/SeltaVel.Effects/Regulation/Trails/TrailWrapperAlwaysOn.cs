// Replacement for the framework's TrailWrapperAlwaysOn, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Regulation.Trails
{
	/// <summary>
	/// A trail that keeps its renderer emitting whatever On is set to; On is only remembered.
	/// </summary>
	public class TrailWrapperAlwaysOn : TrailWrapper
	{
		private bool _on = true;

		public TrailWrapperAlwaysOn(TrailRenderer trail)
			: base(trail)
		{
		}

		public override bool On
		{
			get { return _on; }
			set { _on = value; }
		}
	}
}
