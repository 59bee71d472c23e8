// Replacement for the framework's SubjectiveButtonWithTexture, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons
{
	/// <summary>A button about a subject drawn as a picture.</summary>
	public class SubjectiveButtonWithTexture<T> : SubjectiveButton<T>
	{
		public Texture2D Texture;

		public SubjectiveButtonWithTexture(T subject, IVS<string, T> name, IVS<IToolTip, T> toolTip, IVS<string, T> description, Action<T> action, Texture2D texture, params string[] keys)
			: base(subject, name, toolTip, description, action, keys)
		{
			Texture = texture;
		}
	}
}
