// Replacement for the framework's LerpedFloat (a number that moves part of the way to the value it is set to each time it is read), written from its callers.
namespace SeltaVel.Core.Maths
{
	public class LerpedFloat
	{
		float _current;
		float _target;

		/// <summary>The fraction of the way to the set value that each read moves.</summary>
		public float LerpStrength { get; set; } = 0.1f;

		/// <summary>Setting gives the value to move towards; reading moves once towards it and gives where it now is.</summary>
		public float Value
		{
			get
			{
				_current += (_target - _current) * LerpStrength;
				return _current;
			}
			set
			{
				_target = value;
			}
		}
	}
}
