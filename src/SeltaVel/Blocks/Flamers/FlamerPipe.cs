namespace SeltaVel.Blocks.Flamers
{

    /// <summary>
	/// Piping between flamer components
	/// </summary>
	public class FlamerPipe : FlamerComponent
	{
		/// <summary>
		/// Pipes use connection type 1. Nozzles use 0, compressors 2 and tanks 3.
		/// </summary>
		protected override int ConnectionType => 1;
	}		
}
