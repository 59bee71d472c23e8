// Replacement for the framework's GuideCapture, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Modding.Types.BuildGuides
{
	/// <summary>
	/// Collects the stages of a new build guide as the player captures them.
	/// </summary>
	public class GuideCapture
	{
		public List<GuideElement> GuideStages { get; } = new List<GuideElement>();

		public void Reset()
		{
			GuideStages.Clear();
		}
	}
}
