// Replacement for the framework's VectorLines (the line drawers for the game view and for the screen), written from its callers.
using SeltaVel.Core.Cameras;

namespace SeltaVel.Core.Drawing
{
	public class VectorLines
	{
		public static VectorLines i { get; } = new VectorLines();

		/// <summary>Draws in the game world.</summary>
		public IVectorLineWrapper Current { get; set; } = new VectorLineWrapper();

		/// <summary>Draws on the screen in 2D.</summary>
		public IVectorLineWrapper VL2DScreen { get; set; } = new VectorLineWrapper();

		/// <summary>Makes fresh drawers for the given camera.</summary>
		public static void Prepare(ICamTrans camTrans)
		{
			i.Current = new VectorLineWrapper(camTrans, null);
			i.VL2DScreen = new VectorLineWrapper(camTrans, null);
		}
	}
}
