// Replacement for the framework's ProTipSegment_TitleSubTitle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A title and a subtitle under it.</summary>
	public class ProTipSegment_TitleSubTitle : ProTipSegment
	{
		public string Title;

		public string SubTitle;

		public ProTipSegment_TitleSubTitle(string title, string subTitle = "")
		{
			Title = title ?? "";
			SubTitle = subTitle ?? "";
		}

		public override string GetText()
		{
			return string.IsNullOrEmpty(SubTitle) ? Title : Title + "\n" + SubTitle;
		}
	}
}
