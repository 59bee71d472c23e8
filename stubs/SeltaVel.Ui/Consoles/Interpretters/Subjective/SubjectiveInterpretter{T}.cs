// Replacement for the framework's SubjectiveInterpretter, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective
{
	/// <summary>An interpretter about a subject: what it shows is read from the subject through getters.</summary>
	public abstract class SubjectiveInterpretter<T> : InterpretterAbstract
	{
		private T _subject;

		/// <summary>When set, the subject is read from it each time.</summary>
		public IV<T> SubjectGetter;

		public T Subject
		{
			get { return SubjectGetter != null ? SubjectGetter.Get() : _subject; }
			set { _subject = value; }
		}

		public IVS<IToolTip, T> ToolTip;

		public IVS<Color, T> TextColor;

		public IVS<Color, T> Color;

		public IVS<bool, T> FadeOut;

		/// <summary>The interpretter's style: a blank one until the caller gives another.</summary>
		public IVS<SeltaVel.Ui.Consoles.Styles.StylePlus, T> Style = M.m<T>(new SeltaVel.Ui.Consoles.Styles.StylePlus());

		protected SubjectiveInterpretter(T subject, IVS<IToolTip, T> toolTip, params string[] keys) : base(keys)
		{
			Subject = subject;
			ToolTip = toolTip;
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.GetFromSubject(Subject); }
		}

		public bool IsFadedOut
		{
			get { return FadeOut != null && FadeOut.GetFromSubject(Subject); }
		}
	}
}
