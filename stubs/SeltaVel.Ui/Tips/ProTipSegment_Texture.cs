// Replacement for the framework's ProTipSegment_Texture, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A picture in a tip.</summary>
	public class ProTipSegment_Texture : ProTipSegment
	{
		public Texture Texture;

		public int Width;

		public int Height;

		public ProTipSegment_Texture(Texture texture, int width = 0, int height = 0)
		{
			Texture = texture;
			Width = width;
			Height = height == 0 ? width : height;
		}

		/// <summary>Scales a width and height down, keeping their ratio, so that neither is over the maximum.</summary>
		public static void ScaleSizes(ref float x, ref float y, float maximum)
		{
			float larger = Mathf.Max(x, y);
			if (larger > maximum && larger > 0f)
			{
				x *= maximum / larger;
				y *= maximum / larger;
			}
		}

		/// <summary>A picture scaled so that its larger side is maxDimension.</summary>
		public static ProTipSegment_Texture CreateWithMaxDimension(Texture texture, float maxDimension)
		{
			if (texture == null || texture.width <= 0 || texture.height <= 0)
			{
				return new ProTipSegment_Texture(texture, (int)maxDimension, (int)maxDimension);
			}
			float scale = maxDimension / Mathf.Max(texture.width, texture.height);
			return new ProTipSegment_Texture(texture, (int)(texture.width * scale), (int)(texture.height * scale));
		}

		public override string GetText()
		{
			return "";
		}
	}
}
