namespace SeltaVel.Blocks.Flamers
{
    /// <summary>
	/// Flamer storage tank
	/// </summary>
    public abstract class FlamerTankAbstract : FlamerComponent
	{
		/// <summary>
		/// All tank variants share connection type 3.
		/// </summary>
		protected override int ConnectionType => 3;
	}	
}
