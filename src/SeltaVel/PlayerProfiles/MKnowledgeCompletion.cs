using System.Collections.Generic;
using SeltaVel.Ftd.LearningMaterial.KnowledgeBase;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The knowledge guide segments the player has completed. A segment counts as completed only
	/// while its version is no newer than the version the player completed.
	/// </summary>
	public class MKnowledgeCompletion : ProfileModule<MKnowledgeCompletion.InternalData>
	{
		/// <summary>
		/// Records a completion, replacing any earlier one for the same segment.
		/// </summary>
		public void Add(KnowledgeCompletion completion)
		{
			List<KnowledgeCompletion> completions = Internal.Completions;
			for (int i = 0; i < completions.Count; i++)
			{
				if (completions[i].Guid == completion.Guid)
				{
					completions[i] = completion;
					return;
				}
			}
			completions.Add(completion);
		}

		/// <summary>
		/// Marks each segment completed or not from the recorded completions.
		/// </summary>
		public void SetCompletion(List<KnowledgeSegment> segments)
		{
			foreach (KnowledgeSegment segment in segments)
			{
				bool completed = false;
				foreach (KnowledgeCompletion completion in Internal.Completions)
				{
					if (completion.Guid == segment.Guid && completion.VersionCompleted >= segment.Version)
					{
						completed = true;
						break;
					}
				}
				segment.SegmentCompleted = completed;
			}
		}

		public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.Player;

		protected override string FilenameAndExtension => "profile.knowledge";

		public class InternalData
		{
			public List<KnowledgeCompletion> Completions = new List<KnowledgeCompletion>();
		}
	}
}
