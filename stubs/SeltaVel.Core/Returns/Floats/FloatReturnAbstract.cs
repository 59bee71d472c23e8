// Replacement for the framework's FloatReturnAbstract, written from its callers.
namespace SeltaVel.Core.Returns.Floats
{
	/// <summary>A source of one float value that may stop being valid.</summary>
	public abstract class FloatReturnAbstract
	{
		public abstract bool Valid { get; }

		public abstract float Float { get; }
	}
}
