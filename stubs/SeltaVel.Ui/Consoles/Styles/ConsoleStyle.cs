// Replacement for the framework's ConsoleStyle, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>The console styles, in groups.</summary>
	public class ConsoleStyle
	{
		public SegmentStyles Segments = new SegmentStyles();

		public WindowStyles Windows = new WindowStyles();

		public DisplayStyles Display = new DisplayStyles();

		public HudStyles Hud = new HudStyles();

		public SliderStyles Sliders = new SliderStyles();

		public ButtonStyles Buttons = new ButtonStyles();

		public class SegmentStyles
		{
			public StylePlus OptionalSegmentDarkBackground = new StylePlus();

			public StylePlus OptionalSegmentDarkBackgroundWithHeader = new StylePlus();

			public StylePlus OptionalSegmentBrightBackground = new StylePlus();

			public StylePlus OptionalSegmentRedBackground = new StylePlus();
		}

		public class WindowStyles
		{
			public StylePlus ConsoleWindow = new StylePlus();
		}

		public class DisplayStyles
		{
			public StylePlus DisplayText = new StylePlus();

			public StylePlus Hotlink = new StylePlus();

			public StylePlus ColorDisplayer = new StylePlus();
		}

		public class HudStyles
		{
			public StylePlus InfoHeader = new StylePlus();

			public StylePlus Text = new StylePlus();

			public StylePlus TextWithPadding = new StylePlus();

			public StylePlus MouseButtonLeft = new StylePlus();

			public StylePlus MouseButtonMiddle = new StylePlus();

			public StylePlus MouseButtonRight = new StylePlus();
		}

		public class SliderStyles
		{
			public StylePlus PureWhiteFill = new StylePlus();
		}

		public class ButtonStyles
		{
			public StylePlus Button = new StylePlus();
		}
	}
}
