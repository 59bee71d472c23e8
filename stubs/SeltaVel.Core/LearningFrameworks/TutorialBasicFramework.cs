// Replacement for the framework's TutorialBasicFramework (a tutorial as a list of steps that subclasses fill in), written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
	public abstract class TutorialBasicFramework
	{
		/// <summary>The steps, in the order the player meets them.</summary>
		public List<ITutorialSnippet> Snippets { get; } = new List<ITutorialSnippet>();

		/// <summary>Fills in the steps.</summary>
		public abstract void InitialiseTutorial();

		/// <summary>Stops the player from doing what the tutorial does not yet allow, and flags the user interfaces it uses.</summary>
		public abstract void BanOperationsAndFlagCommensurateUis();

		public TutorialSnippet AddInfo(string text, params VoiceOver[] voiceOvers)
		{
			return AddStep(new TutorialSnippet { Text = text, VoiceOvers = voiceOvers ?? new VoiceOver[0] });
		}

		public TutorialSnippet AddStep(string text, string completedText, Func<bool> fnTrueWhenCompleted, Action fnDoItForMe = null)
		{
			return AddStep(new TutorialSnippet { Text = text, CompletedText = completedText, FnTrueWhenCompleted = fnTrueWhenCompleted, FnDoItForMe = fnDoItForMe });
		}

		public TutorialSnippet AddStep(TutorialSnippet snippet)
		{
			Snippets.Add(snippet);
			return snippet;
		}

		/// <summary>True in the frame the key goes down.</summary>
		public bool KeypressCheck(KeyCode key)
		{
			return Input.GetKeyDown(key);
		}
	}
}
