/*
 * Holds the single segment the player is working on and drives it each late update. SetSegment
 * starts it. Update polls for completion and exit, but skips polling while a mode change runs.
 * Completion records progress and offers the next segments; a plain early exit offers the quit
 * prompt. Both outcomes clear the current segment.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public static class KnowledgeProgression
	{
		private static KnowledgeSegment _currentSegment;

		static KnowledgeProgression()
		{
			// Registration happens in the static constructor, so polling begins the first time the
			// class is touched.
			GameEvents.LateUpdate.RegWithEvent(Update, true);
		}

		public static void Update()
		{
			if (ModeChanger.Instance.IsChanging)
			{
				return;
			}
			if (_currentSegment != null)
			{
				UpdateForSegmentWeAreOn();
			}
		}

		private static void UpdateForSegmentWeAreOn()
		{
			if (_currentSegment.FnTrueWhenCompleted())
			{
				SegmentCompleted();
			}
			// This check is repeated because SegmentCompleted clears the current segment.
			if (_currentSegment != null)
			{
				DoneStrength doneStrength = _currentSegment.FnTrueWhenEnded();
				// Only a plain Done on a segment never completed opens the quit prompt. Tired, or
				// a segment that is already completed, leaves the segment current.
				if (doneStrength != DoneStrength.NotDone && !_currentSegment.SegmentCompleted && doneStrength != DoneStrength.Tired)
				{
					ProgressionOptions progressionOptions = GetProgressionOptions();
					new TutorialQuitUi(progressionOptions).ActivateGui(GuiActivateType.AddToStory);
					_currentSegment = null;
				}
			}
		}

		private static void SegmentCompleted()
		{
			if (!_currentSegment.SegmentCompleted)
			{
				KnowledgeGuideComplete.Complete(_currentSegment);
			}
			Core.UiSounds.GUISoundManager.GetSingleton().PlaySuccess();
			ProgressionOptions progressionOptions = GetProgressionOptions();
			_currentSegment = null;
			if (progressionOptions.HasOptions)
			{
				new WellDoneUi(progressionOptions).ActivateGui(GuiActivateType.AddToStory);
			}
		}

		private static ProgressionOptions GetProgressionOptions()
		{
			ProgressionOptions progressionOptions = new ProgressionOptions(_currentSegment);
			// The loop walks all segments in order and takes uncompleted ones. It stops at three,
			// or right after the first Essential one, which is included. For example, with A done,
			// B normal, C essential and D, the options are B and C.
			foreach (KnowledgeSegment current in KnowledgeGuide.Instance.AllSegments)
			{
				if (!current.SegmentCompleted)
				{
					progressionOptions.AddNextOption(current);
					if (progressionOptions.NextOptions.Count >= 3)
					{
						break;
					}
					if (current.Priority == Priority.Essential)
					{
						break;
					}
				}
			}
			return progressionOptions;
		}

		public static void SetSegment(KnowledgeSegment segment)
		{
			_currentSegment = segment;
			if (!segment.SegmentCompleted)
			{
				segment.FnToStart(SegmentStartCode.Fresh);
			}
			else
			{
				segment.FnToStart(SegmentStartCode.AlreadyDone);
			}
		}

		public static void RestartSegment()
		{
			SetSegment(_currentSegment);
		}
	}
}
