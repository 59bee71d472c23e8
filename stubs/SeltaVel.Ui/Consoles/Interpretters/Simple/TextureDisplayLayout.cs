// Replacement for the framework's TextureDisplayLayout, written from its callers.
using System;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Simple
{
	/// <summary>
	/// A picture that takes the size the layout gives it, with its tip; OnClick is what a click on
	/// it (of the given kind) does. No click happens here.
	/// </summary>
	public class TextureDisplayLayout : InterpretterAbstract
	{
		public IV<Texture2D> Texture;

		public IV<IToolTip> ToolTip;

		public Action<InputType> OnClick;

		public TextureDisplayLayout(IV<Texture2D> texture, IV<IToolTip> toolTip = null, params string[] keys) : base(keys)
		{
			Texture = texture;
			ToolTip = toolTip;
		}

		public override IToolTip GetToolTip
		{
			get { return ToolTip == null ? null : ToolTip.Get(); }
		}
	}
}
