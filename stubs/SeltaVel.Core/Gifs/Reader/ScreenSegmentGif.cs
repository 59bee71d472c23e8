// Replacement for the framework's ScreenSegmentGif (a part of a console window that plays an animation), written from its callers.
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using UnityEngine;

namespace SeltaVel.Core.Gifs.Reader
{
	public class ScreenSegmentGif : ScreenSegmentAbstract
	{
		public ScreenSegmentGif(ConsoleUiScreen screen, IGifReader reader) : base(screen)
		{
			Reader = reader;
		}

		public IGifReader Reader { get; }

		/// <summary>The frame to show now, the animation moved on by the frame's time.</summary>
		public Texture2D CurrentImage => Reader.NextImage(Time.deltaTime);
	}
}
