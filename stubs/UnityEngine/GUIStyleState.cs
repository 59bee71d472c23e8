// Stand-in for the engine's GUIStyleState, written from its callers.
using System;

namespace UnityEngine
{
	[Serializable]
	public sealed class GUIStyleState
	{
		public GUIStyleState()
		{
			textColor = Color.black;
		}

		internal GUIStyleState(GUIStyleState other)
		{
			if (other != null)
			{
				background = other.background;
				textColor = other.textColor;
				scaledBackgrounds = other.scaledBackgrounds;
			}
		}

		public Texture2D background { get; set; }
		public Color textColor { get; set; }
		public Texture2D[] scaledBackgrounds { get; set; }
	}
}
