/*
 * Marks a segment completed and records its guid and version in the profile's knowledge-completion
 * module. It then saves only the profile modules whose type is Player.
 */
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public static class KnowledgeGuideComplete
	{
		public static void Complete(KnowledgeSegment segment)
		{
			segment.SegmentCompleted = true;
			ProfileManager.Instance.GetModule<MKnowledgeCompletion>().Add(new KnowledgeCompletion
			{
				Guid = segment.Guid,
				VersionCompleted = segment.Version
			});
			ProfileManager.Instance.Save(delegate(IProfileModule t)
			{
				ModuleTypeSpecific moduleTypeSpecific = t.ModuleTypeSpecific;
				return moduleTypeSpecific == ModuleTypeSpecific.Player;
			});
		}
	}
}
