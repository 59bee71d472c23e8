/*
 * Exposes RunFixedUpdate and takes a team ObjectId through SetTeam.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	public interface I_s_sResourceStorage
	{
		void RunFixedUpdate();

		void SetTeam(ObjectId team);
	}
}
