// Stand-in for the engine's UI MaskableGraphic, written from its callers.
using System;

namespace UnityEngine.UI
{
	public class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}
}
