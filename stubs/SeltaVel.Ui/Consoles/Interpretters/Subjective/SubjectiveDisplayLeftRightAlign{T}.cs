// Replacement for the framework's SubjectiveDisplayLeftRightAlign, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective
{
	/// <summary>A label on the left and a value read from the subject on the right.</summary>
	public class SubjectiveDisplayLeftRightAlign<T> : SubjectiveInterpretter<T>
	{
		public IVS<string, T> Left;

		public IVS<string, T> Right;

		public SubjectiveDisplayLeftRightAlign(T subject, IVS<string, T> left, IVS<string, T> right, IVS<IToolTip, T> toolTip = null, params string[] keys) : base(subject, toolTip, keys)
		{
			Left = left;
			Right = right;
		}

		public static SubjectiveDisplayLeftRightAlign<T> Quick(T subject, string left, IVS<string, T> right, string toolTip = null)
		{
			return new SubjectiveDisplayLeftRightAlign<T>(subject, M.m<T>(left), right, string.IsNullOrEmpty(toolTip) ? null : M.m<T>(new ToolTip(toolTip)));
		}

		public static SubjectiveDisplayLeftRightAlign<T> Quick(T subject, string left, string right, string toolTip = null)
		{
			return Quick(subject, left, M.m<T>(right), toolTip);
		}

		protected override string FormDisplayString()
		{
			return (Left == null ? "" : Left.GetFromSubject(Subject)) + " " + (Right == null ? "" : Right.GetFromSubject(Subject));
		}
	}
}
