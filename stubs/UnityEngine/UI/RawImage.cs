// Stand-in for the engine's UI RawImage, written from its callers: holds its texture, draws nothing.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
}
