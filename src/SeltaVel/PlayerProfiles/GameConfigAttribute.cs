using Newtonsoft.Json;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// One adjustable constant of the game rules. Each kind of constant is a subclass with its own
	/// default; the value only counts as set by a configuration while Modified is true.
	/// </summary>
	public class GameConfigAttribute
	{
		/// <summary>
		/// Names the kind of constant, so that a stored configuration can be matched up with it.
		/// </summary>
		public string Key;

		public float Value;

		public bool Modified;

		public bool AllowModification = true;

		public GameConfigAttribute()
		{
			Key = GetType().Name;
			Value = DefaultValue;
		}

		[JsonIgnore]
		public virtual float DefaultValue => 1f;

		/// <summary>
		/// Puts the value back to the default and marks it as not set.
		/// </summary>
		public void Reset()
		{
			Value = DefaultValue;
			Modified = false;
			AllowModification = true;
		}

		public void CopyFrom(GameConfigAttribute other)
		{
			Value = other.Value;
			Modified = other.Modified;
			AllowModification = other.AllowModification;
		}
	}
}
