// Replacement for the framework's ITrailWrapper, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Regulation.Trails
{
	/// <summary>
	/// The trail behind a projectile: its colour, length in time, widths and whether it shows.
	/// </summary>
	public interface ITrailWrapper
	{
		Color Color { get; set; }

		float Time { get; set; }

		float StartWidth { get; set; }

		float EndWidth { get; set; }

		bool On { get; set; }

		void ClearLine();

		void SetMaterial(Material material);

		void WipeMaterial();
	}
}
