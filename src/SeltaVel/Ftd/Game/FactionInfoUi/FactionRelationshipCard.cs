/*
 * Draws one faction relationship as a clickable card in a console screen. The constructor fixes
 * the card's sizing, its tooltip, its colour rules and a style with top and bottom margins. On
 * each draw, Draw sets padding and tints from the relationship and lays out a button with the
 * relationship's name. It shows the tooltip on hover, opens an editor dialog on a primary click,
 * and paints the other faction's large emblem over the button's left edge. The text-command
 * members return empty results, so the card takes no typed input.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Ftd.Game.FactionInfoUi;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
	public class FactionRelationshipCard : InterpretterAbstract
	{
		public FactionRelationshipCard(Relationship relationship) : base(Array.Empty<string>())
		{
			this._relationship = relationship;
			// The tooltip text is formatted from the relationship's description once, here, so it
			// is fixed for the life of the card.
			this.GetToolTip = new ToolTip(string.Format("{0}", this._relationship.GetDescription()), 200f)
			{
				TipWidth = new FractionalSizing(0.3f, Dimension.Width)
			};
			base.PrescribedHeight = new FractionalSizing(0.1f, Dimension.Height);
			base.PrescribedWidth = new FractionalSizing(0.15f, Dimension.Width);
			base.WrapText = new bool?(true);
			// Both colour rules are functions of the relationship, evaluated in Draw through
			// GetFromSubject, so the tints follow the relationship's current value.
			this.Color = M.m<Relationship>((Relationship I) => RelationshipColors.GetColor(I.Value, 0.5f));
			this.TextColor = M.m<Relationship>((Relationship I) => I.GetTextColor());
			this._style = ConsoleStyles.Instance.Styler.Display.ColorDisplayer.HardCopy();
			this._style.Style.margin.top = 10;
			this._style.Style.margin.bottom = 10;
		}

		public override string GetKeyString(string key)
		{
			return "";
		}

		protected override string FormDisplayString()
		{
			return "";
		}

		protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome)
		{
			return false;
		}

		public override void Draw(SO_BuiltUi styles)
		{
			// The emblem is scaled against a 1920 pixel wide reference: at 1280 wide it is 100 ×
			// 0.667 ≈ 66.7 pixels, and the int cast makes the left padding 66.
			float screenScale = (float)Screen.width / 1920f;
			float emblemSize = 100f * screenScale;
			// Left padding equal to the emblem size keeps the button text clear of the emblem
			// drawn later at the same left edge.
			this._style.Style.padding.left = (int)emblemSize;
			this._style.Style.padding.right = 5;
			this._style.Style.padding.top = 5;
			this._style.Style.padding.bottom = 5;
			// The once-off tints, wrapping and justification are reapplied on every draw, just
			// before LayoutButton consumes them.
			this._style.TextTintOnceOff = this.TextColor.GetFromSubject(this._relationship);
			this._style.BackgroundTintOnceOff = this.Color.GetFromSubject(this._relationship);
			this._style.WrapOnceOff = base.WrapText;
			this._style.JustifyOnceOff = base.Justify;
			this._style.Style.fontSize = ConsoleStyles.Instance.FontSize;
			string name = this._relationship.Name;
			InputType inputType = this._style.LayoutButton(name, base.ToolTipCode, base.GetOptions());
			if (GUI.tooltip == base.ToolTipCode)
			{
				TipDisplayer.Instance.SetTip(this.GetToolTip);
			}
			if (inputType == InputType.PrimaryAction)
			{
				new RelationshipEditorUi(this._relationship).ActivateGui(GuiActivateType.Dialog);
			}
			// GetLastRect must come directly after LayoutButton to get the button's rect. The
			// square emblem is drawn at its top-left corner after the button, so it sits on top of
			// it.
			Rect lastRect = GUILayoutUtility.GetLastRect();
			Rect position = new Rect(lastRect.x, lastRect.y, emblemSize, emblemSize);
			GUI.DrawTexture(position, this._relationship.Them.FactionSpec.Art.EmblemLarge);
		}

		public override IToolTip GetToolTip { get; }

		private readonly Relationship _relationship;

		public IVS<Color, Relationship> Color;

		public IVS<Color, Relationship> TextColor;

		private StylePlus _style;
	}
}
