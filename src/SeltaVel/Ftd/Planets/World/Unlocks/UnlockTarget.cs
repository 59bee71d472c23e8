using SeltaVel.Core.Id;
using Newtonsoft.Json;
using SeltaVel.Core.Logger;

namespace SeltaVel.Ftd.Planets.World.Unlocks
{
	/// <summary>
	/// An entry in a world unlock.  Tells the system what the player is unlocking
	/// </summary>
	public class UnlockTarget
	{
		/// <summary>
		/// What will the player unlock
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// What type of unlock is this
		/// </summary>
		public UnlockTargetType TargetType { get; set; }

		/// <summary>
		/// Data for those unlocks that are associated with an int
		/// </summary>
		public int FirstArguement { get; set; }

		/// <summary>
		/// Data for those unlocks that are associated with a string
		/// </summary>
		public string FirstString { get; set; }

		/// <summary>
		/// Constructor with a default name
		/// </summary>
		public UnlockTarget()
		{
			// The default name is overwritten by the deserialiser when saved data holds a Name.
			Name = "No name given";
		}

		/// <summary>
		/// This is so that the unlock can be copied for the editor
		/// </summary>
		public UnlockTarget Copy()
		{
			return new UnlockTarget()
			{
				Name = this.Name,
				TargetType = TargetType,
				FirstArguement = FirstArguement,
				FirstString = FirstString,
			};
		}
	}
}
