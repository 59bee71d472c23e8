namespace SeltaVel.Environments
{
	/// <summary>
	/// The camera that carries the environment's particles (rain, snow, spray); the environment
	/// keeps it among its inputs.
	/// </summary>
	public interface ICamParticles
	{
	}
}
