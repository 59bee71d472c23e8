// Replacement for the framework's TextureDisplayScaled, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>A picture scaled to the width of its segment, keeping its aspect.</summary>
	public class TextureDisplayScaled : InterpretterAbstract
	{
		public IV<Texture2D> Texture;

		public float? Aspect;

		public IV<Color> Color;

		public IV<IToolTip> ToolTip;

		public TextureDisplayScaled(IV<Texture2D> texture, IV<IToolTip> toolTip = null, params string[] keys) : base(keys)
		{
			Texture = texture;
			ToolTip = toolTip;
		}

		public TextureDisplayScaled(IV<Texture2D> texture, float aspect, IV<IToolTip> toolTip = null, params string[] keys) : this(texture, toolTip, keys)
		{
			Aspect = aspect;
		}

		/// <summary>The height for a given width: from the fixed aspect, else from the picture.</summary>
		public float HeightFor(float width)
		{
			if (Aspect.HasValue && Aspect.Value > 0f)
			{
				return width / Aspect.Value;
			}
			Texture2D texture = Texture == null ? null : Texture.Get();
			if (texture == null || texture.width <= 0)
			{
				return 0f;
			}
			return width * texture.height / texture.width;
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.Get(); }
		}
	}
}
