// Replacement for the framework's FullResolutionFinder (samples the water level under every cell of a construct's points), written from its callers.
using System;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.SeaSurface
{
	/// <summary>A downsampled finder whose squares are single cells.</summary>
	public class FullResolutionFinder<T> : DownsampledResolutionFinder<T>
	{
		public FullResolutionFinder(Func<T, Vector3i> localPosition) : base(localPosition, 1)
		{
		}
	}
}
