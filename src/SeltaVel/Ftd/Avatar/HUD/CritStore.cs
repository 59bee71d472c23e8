namespace SeltaVel.Ftd.Avatar.HUD
{
	/// <summary>
	/// The critical hits to show on the HUD around the crosshair.
	/// </summary>
	public static class CritStore
	{
		/// <summary>
		/// Shows the stored crits around the screen point. No hit is ever scored as critical
		/// (CriticalCalculator.IsCriticalScored always answers false), so there is never one to show.
		/// </summary>
		public static void DisplayCrits(int x, int y)
		{
		}
	}
}
