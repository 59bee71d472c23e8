// Replacement for the framework's TextureDisplay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>A picture of a given size with its tip.</summary>
	public class TextureDisplay : InterpretterAbstract
	{
		public IV<Texture2D> Texture;

		public int Width;

		public int Height;

		public IV<IToolTip> ToolTip;

		public IV<Color> Color;

		public TextureDisplay(IV<Texture2D> texture, int width, int height, IV<IToolTip> toolTip = null, params string[] keys) : base(keys)
		{
			Texture = texture;
			Width = width;
			Height = height;
			ToolTip = toolTip;
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.Get(); }
		}
	}
}
