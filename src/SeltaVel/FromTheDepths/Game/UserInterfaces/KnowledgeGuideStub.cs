/*
 * Holds a knowledge guide state that starts out as Primed and can be changed.
 */
using SeltaVel.Ftd.LearningMaterial;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class KnowledgeGuideStub
	{
		public KnowledgeGuideState KnowledgeGuideStatus {
			get;
			set;
		} = KnowledgeGuideState.Primed;
	}
}
