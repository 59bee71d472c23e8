// Stand-in for the engine's GUISkin, written from its callers: a set of named styles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public sealed class GUISkin : ScriptableObject
	{
		public GUISkin()
		{
			box = Named("box");
			button = Named("button");
			toggle = Named("toggle");
			label = Named("label");
			textField = Named("textfield");
			textArea = Named("textarea");
			window = Named("window");
			horizontalSlider = Named("horizontalslider");
			horizontalSliderThumb = Named("horizontalsliderthumb");
			verticalSlider = Named("verticalslider");
			verticalSliderThumb = Named("verticalsliderthumb");
			horizontalScrollbar = Named("horizontalscrollbar");
			horizontalScrollbarThumb = Named("horizontalscrollbarthumb");
			horizontalScrollbarLeftButton = Named("horizontalscrollbarleftbutton");
			horizontalScrollbarRightButton = Named("horizontalscrollbarrightbutton");
			verticalScrollbar = Named("verticalscrollbar");
			verticalScrollbarThumb = Named("verticalscrollbarthumb");
			verticalScrollbarUpButton = Named("verticalscrollbarupbutton");
			verticalScrollbarDownButton = Named("verticalscrollbardownbutton");
			scrollView = Named("scrollview");
			customStyles = new GUIStyle[0];
		}

		private static GUIStyle Named(string name)
		{
			GUIStyle style = new GUIStyle();
			style.name = name;
			return style;
		}

		public Font font { get; set; }
		public GUIStyle box { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle toggle { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle textArea { get; set; }
		public GUIStyle window { get; set; }
		public GUIStyle horizontalSlider { get; set; }
		public GUIStyle horizontalSliderThumb { get; set; }
		public GUIStyle verticalSlider { get; set; }
		public GUIStyle verticalSliderThumb { get; set; }
		public GUIStyle horizontalScrollbar { get; set; }
		public GUIStyle horizontalScrollbarThumb { get; set; }
		public GUIStyle horizontalScrollbarLeftButton { get; set; }
		public GUIStyle horizontalScrollbarRightButton { get; set; }
		public GUIStyle verticalScrollbar { get; set; }
		public GUIStyle verticalScrollbarThumb { get; set; }
		public GUIStyle verticalScrollbarUpButton { get; set; }
		public GUIStyle verticalScrollbarDownButton { get; set; }
		public GUIStyle scrollView { get; set; }
		public GUIStyle[] customStyles { get; set; }

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton, horizontalScrollbarRightButton, verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton, verticalScrollbarDownButton, scrollView })
			{
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return s;
				}
			}
			if (customStyles != null)
			{
				foreach (GUIStyle s in customStyles)
				{
					if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					{
						return s;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Shared by all skins, so a name missing from two skins is warned about only for the
		/// first; Unity's GetStyle warns on every call.
		/// </summary>
		private static readonly HashSet<string> s_Warned = new HashSet<string>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = FindStyle(styleName);
			if (style == null)
			{
				// Drawn each frame, a missing style is told once.
				if (s_Warned.Add(styleName))
				{
					Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
				}
				return GUIStyle.none;
			}
			return style;
		}
	}
}
