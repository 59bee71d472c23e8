/*
 * Tutorial step action whose automatic completion switches off the build marker's mirror; CanDoIt
 * always reports it as possible.
 */
using SeltaVel.Ftd.Avatar.Build;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Helpers
{
	public class MirrorRemoveAction : StillToDoAction
	{
		public MirrorRemoveAction(IInstruction instruction, string text) : base(instruction, text)
		{
		}

		public override void DoItForMe()
		{
			cBuild.GetSingleton().buildMarker.mirror.TurnMirrorOff();
		}

		public override bool CanDoIt()
		{
			return true;
		}
	}
}
