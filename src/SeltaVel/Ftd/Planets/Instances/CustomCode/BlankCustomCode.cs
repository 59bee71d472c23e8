namespace SeltaVel.Ftd.Planets.Instances.CustomCode
{
	/// <summary>
	/// The custom script used when an instance names a script class that cannot be made: it does
	/// nothing.
	/// </summary>
	public class BlankCustomCode : AbstractCustomCode
	{
	}
}
