// Replacement for the framework's UiComposite, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Elements;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>A HUD element: a main part and additional parts drawn about a subject, with its tip and colour.</summary>
	public class UiComposite<T>
	{
		public readonly string Id;

		public IToolTip ToolTip;

		public IUiSinglePrimary<T> Primary;

		public readonly List<IUiSingleAdditional<T>> Elements = new List<IUiSingleAdditional<T>>();

		public IVS<bool, T> AllowDisplay;

		public ColorChange ColorChange = ColorChange.Default;

		public T Subject;

		public bool SpaceForImage = true;

		public UiComposite(string id, IToolTip toolTip, IUiSinglePrimary<T> primary, params IUiSingleAdditional<T>[] elements)
		{
			Id = id;
			ToolTip = toolTip;
			Primary = primary;
			Elements.AddRange(elements);
		}

		/// <summary>An element whose main part is a bar filled to the given fraction.</summary>
		public UiComposite(string id, IToolTip toolTip, UiBar<T> bar, IVS<float, T> barFraction)
			: this(id, toolTip, bar)
		{
			bar.Fraction = barFraction;
		}

		public void AddElement(IUiSingleAdditional<T> element)
		{
			Elements.Add(element);
		}

		/// <summary>Whether the element is drawn for its subject.</summary>
		public virtual bool OkayToDraw()
		{
			return AllowDisplay == null || AllowDisplay.GetFromSubject(Subject);
		}

		/// <summary>Draws the element about a subject; on the stand-in GUI it is never clicked.</summary>
		public virtual DrawResult Draw(T subject)
		{
			Subject = subject;
			if (!OkayToDraw())
			{
				return DrawResult.Nothing;
			}
			if (Primary != null)
			{
				Primary.Draw(subject);
			}
			foreach (IUiSingleAdditional<T> element in Elements)
			{
				element.Draw(subject);
			}
			return DrawResult.Nothing;
		}

		/// <summary>Draws the element about the subject it was last drawn with.</summary>
		public DrawResult Draw()
		{
			return Draw(Subject);
		}
	}
}
