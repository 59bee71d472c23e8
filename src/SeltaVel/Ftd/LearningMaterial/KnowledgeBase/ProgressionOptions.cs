/*
 * Collects the segments offered after a segment ends. Confirmed switches to the main menu
 * immediately and then starts the chosen segment.
 */
using System.Collections.Generic;
using SeltaVel.Common.Modes;
using SeltaVel.Ftd.Modes;
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public class ProgressionOptions
	{
		public bool HasOptions
		{
			get
			{
				return NextOptions.Count > 0;
			}
		}

		public List<KnowledgeSegment> NextOptions = new System.Collections.Generic.List<SeltaVel.Ftd.LearningMaterial.KnowledgeBase.KnowledgeSegment>();

		private readonly KnowledgeSegment _justCompleted;

		public ProgressionOptions(KnowledgeSegment justCompleted)
		{
			_justCompleted = justCompleted;
		}

		public void Confirmed(KnowledgeSegment selected)
		{
			ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence(), new BasicOptions
			{
				ImmediateChange = true
			});
			// KnowledgeProgression skips polling while ModeChanger reports a change, so the new
			// segment is not judged mid-transition.
			KnowledgeProgression.SetSegment(selected);
		}

		public void AddNextOption(KnowledgeSegment candidate)
		{
			if (candidate != null)
			{
				NextOptions.Add(candidate);
			}
		}
	}
}
