/*
 * Tutorial step action whose automatic completion places a central mirror via the build singleton;
 * CanDoIt always allows it.
 */
using SeltaVel.Ftd.Avatar.Build;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Helpers
{
	public class MirrorCentralAction : StillToDoAction
	{
		public MirrorCentralAction(IInstruction instruction, string text) : base(instruction, text)
		{
		}

		public override void DoItForMe()
		{
			cBuild.GetSingleton().PlaceMirrorCentral();
		}

		public override bool CanDoIt()
		{
			return true;
		}
	}
}
