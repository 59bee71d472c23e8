// Replacement for the framework's ScreenSegmentBackgroundImage, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A picture drawn behind the screen.</summary>
	public class ScreenSegmentBackgroundImage : ScreenSegmentAbstract
	{
		public Texture Image;

		public readonly ImageDrawer _drawer = new ImageDrawer();

		public ScreenSegmentBackgroundImage(ConsoleUiScreen screen) : base(screen)
		{
		}

		/// <summary>The picture to draw behind the screen.</summary>
		public Texture SetImage
		{
			set { Image = value; }
		}

		/// <summary>How see-through the picture was last drawn: 1 unless the mouse is over it and that lowers it.</summary>
		public float LastAlphaOfImage
		{
			get { return _drawer.LastAlpha; }
		}

		/// <summary>Draws the picture.</summary>
		public class ImageDrawer
		{
			public bool MouseOverLowerAlpha;

			public float LastAlpha = 1f;
		}
	}
}
