// Replacement for the framework's InstantLerpController (a value that is at its target as soon as it is aimed), written from its callers.
namespace SeltaVel.Core.Widgets.Lerping
{
	public class InstantLerpController : ILerpController
	{
		public float Current { get; private set; }

		/// <summary>Always 0: the value takes no time to move.</summary>
		public float LerpTime
		{
			get { return 0f; }
			set { }
		}

		public void AimFor(float target)
		{
			Current = target;
		}

		public void Update(float deltaTime)
		{
		}
	}
}
