// Replacement for the framework's IFieldOfFireMarker (the marker that shows a weapon's field of fire), written from its callers.
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;

namespace SeltaVel.Core.Unity
{
	public interface IFieldOfFireMarker
	{
		/// <summary>Shows the field of fire (degrees) at the position, turned as the rotation gives.</summary>
		void SetMarker(IRotationReturn rotation, IPositionReturn position, float minAzimuth, float maxAzimuth, float minElevation, float maxElevation, bool flipAzimuth);

		float GetSize();

		void SetSize(float size);
	}
}
