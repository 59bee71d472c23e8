// Replacement for the framework's IGifReader (plays an animation frame by frame), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Gifs.Reader
{
	public interface IGifReader
	{
		/// <summary>True when this reader plays the animation of the identifier.</summary>
		bool IsTheSame(string identifier);

		/// <summary>Moves the animation on by the seconds and gives the frame to show.</summary>
		Texture2D NextImage(float deltaTime);

		/// <summary>Lets the frames go.</summary>
		void FinishedWith();
	}
}
