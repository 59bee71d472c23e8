/*
 * Takes a team ObjectId and an I_sBuild_cBuild through setters.
 */
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_s_sBuild
	{
		void SetTeam(ObjectId i);

		void unnetworked_Set_I_sBuild_cBuild(I_sBuild_cBuild i_sBuild_cBuild);
	}
}
