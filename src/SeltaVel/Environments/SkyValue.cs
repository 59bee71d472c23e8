namespace SeltaVel.Environments
{
	/// <summary>
	/// One quantity of the sky (sun intensity, fog density, fog colour) as it stands now; the
	/// environment sets it each update.
	/// </summary>
	public class SkyValue<T>
	{
		private T _now;

		public SkyValue(T initial)
		{
			_now = initial;
		}

		public T GetNow()
		{
			return _now;
		}

		public void Set(T value)
		{
			_now = value;
		}
	}
}
