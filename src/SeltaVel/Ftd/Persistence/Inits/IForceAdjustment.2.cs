using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Persistence.Inits
{
	/// <summary>
	/// Returns a force for a team and construct type, flagging if new.
	/// </summary>
	public interface IForceAdjustment
	{
		bool ForceIsNew { get; }
		Force Run(ObjectId team, enumConstructableTypes type);
	}
}
