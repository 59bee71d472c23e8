// Replacement for the framework's EoMaths (frame conversions in double precision), written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Maths
{
	public static class EoMaths
	{
		/// <summary>The global place of a point given in a frame turned by rotation and placed at origin.</summary>
		public static Vector3d LocalPointToGlobalPoint(Vector3d localPoint, Quaterniond rotation, Vector3d origin)
		{
			return origin + rotation * localPoint;
		}
	}
}
