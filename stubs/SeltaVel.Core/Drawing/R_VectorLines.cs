// Replacement for the framework's R_VectorLines (the materials lines are drawn with), written from its callers.
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Core.Drawing
{
	public static class R_VectorLines
	{
		public static readonly MaterialLoader ThreeDLineMaterialNormal = new MaterialLoader("R_VectorLines/ThreeDLineMaterialNormal", false);
	}
}
