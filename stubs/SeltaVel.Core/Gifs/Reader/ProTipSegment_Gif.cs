// Replacement for the framework's ProTipSegment_Gif (an animation shown in a tip), written from its callers.
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Core.Gifs.Reader
{
	public class ProTipSegment_Gif : ProTipSegment
	{
		public ProTipSegment_Gif(IGifReader reader)
		{
			Reader = reader;
		}

		public IGifReader Reader { get; }

		/// <summary>The frame to show now, the animation moved on by the frame's time.</summary>
		public Texture2D CurrentImage => Reader.NextImage(Time.deltaTime);

		public override string GetText()
		{
			return "";
		}
	}
}
