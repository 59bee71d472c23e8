// Replacement for the framework's DownsampledResolutionFinder (samples the water level once for each square of cells under a construct), written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
	/// <summary>
	/// The water level is sampled at the first point found in each square of DownsamplingFactor by DownsamplingFactor
	/// cells (x and z of the construct's space), and read back for any point in that square. A square with no sample reads
	/// the mean of the samples (0, the sea's rest height, when there are none).
	/// </summary>
	public class DownsampledResolutionFinder<T> : ILocalWaterLevelFinderPlus<T>
	{
		readonly Func<T, Vector3i> _localPosition;
		Dictionary<Vector2i, float> _levels = new Dictionary<Vector2i, float>();
		float _meanLevel;

		public DownsampledResolutionFinder(Func<T, Vector3i> localPosition, int downsamplingFactor)
		{
			_localPosition = localPosition;
			DownsamplingFactor = Math.Max(1, downsamplingFactor);
		}

		public bool IsPossiblyInWater { get; set; }

		public int DownsamplingFactor { get; }

		public void UpdateAll(bool possiblyInWater, List<T> points, CalculationParameters parameters)
		{
			IsPossiblyInWater = possiblyInWater;
			Dictionary<Vector2i, float> levels = new Dictionary<Vector2i, float>();
			FrameMath frameMath = UniMath.Frame(parameters.Frame);
			double total = 0.0;
			foreach (T point in points.ToArray())
			{
				Vector3i local = _localPosition(point);
				Vector2i key = KeyOf(local.x, local.z);
				if (levels.ContainsKey(key))
				{
					continue;
				}
				Vector3 framePoint = parameters.Position + parameters.Rotation * (Vector3)local;
				float level = frameMath.GetWaterHeightAtFramePoint(parameters.Waves, framePoint);
				levels[key] = level;
				total += level;
			}
			_meanLevel = levels.Count > 0 ? (float)(total / levels.Count) : 0f;
			_levels = levels;
		}

		public float GetWaterLevel(Vector3 localPosition)
		{
			return GetWaterLevel(localPosition.x, localPosition.z);
		}

		public float GetWaterLevel(float localX, float localZ)
		{
			float level;
			return _levels.TryGetValue(KeyOf(Mathf.RoundToInt(localX), Mathf.RoundToInt(localZ)), out level) ? level : _meanLevel;
		}

		public void CleanUp()
		{
			_levels = new Dictionary<Vector2i, float>();
			_meanLevel = 0f;
		}

		Vector2i KeyOf(int x, int z)
		{
			return new Vector2i(FloorDiv(x, DownsamplingFactor), FloorDiv(z, DownsamplingFactor));
		}

		static int FloorDiv(int value, int divisor)
		{
			return (int)Math.Floor((double)value / divisor);
		}
	}
}
