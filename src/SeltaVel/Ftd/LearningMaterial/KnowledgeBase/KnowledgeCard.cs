/*
 * A clickable tutorial card drawn with Unity's immediate-mode GUI. Each Draw lays out a button
 * showing the segment's name, tints it by completion, shows a tooltip while hovered and calls the
 * click callback on a left click. It then paints overlays placed from the button's rectangle: an
 * icon for the segment's source, a green tick once the segment is completed, and an optional arrow
 * just outside one edge. The card accepts no typed console input.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;

using UnityEngine;
using Screen = UnityEngine.Screen;
using Styles = SeltaVel.Ui.Consoles.Styles.ConsoleStyles;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class KnowledgeCard : InterpretterAbstract
    {
        public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("KnowledgeBase_KnowledgeCard");
        private readonly KnowledgeSegment _segment;
        private readonly Action<KnowledgeSegment> _onClick;
        /// <summary>
        /// When true, an italic "up next" line is drawn above the segment name.
        /// </summary>
        private readonly bool _upNext;
        public Arrow Arrow = Arrow.None;
        /// <summary>
        /// The constructor sets this to green once SegmentCompleted is true and white otherwise. It
        /// is read again on every Draw.
        /// </summary>
        public IVS<Color, KnowledgeSegment> Color;
        public IVS<Color, KnowledgeSegment> TextColor;
        private StylePlus _style;

        public KnowledgeCard(KnowledgeSegment segment, Action<KnowledgeSegment> onClick, bool upNext = false)
        {
            _segment   = segment;
            _onClick   = onClick;
            _upNext    = upNext;
            // The tooltip body is the segment's description, with its button string on the next
            // line.
            GetToolTip = new ToolTip($"{segment.Description}\n{segment.ButtonString}", 200){TipWidth = new FractionalSizing(0.3f)};

            base.PrescribedHeight = new FractionalSizing(0.1f, Dimension.Height);
            base.PrescribedWidth  = new FractionalSizing(0.1f);
            WrapText              = true;

            Color = M.m((KnowledgeSegment I) => I.SegmentCompleted ? UnityEngine.Color.green : UnityEngine.Color.white);
            TextColor = M.m((KnowledgeSegment I) => I.SegmentCompleted ? UnityEngine.Color.gray : UnityEngine.Color.white);

            // The margins and padding set below go to the object HardCopy returned, which this
            // card holds for itself.
            _style    = Styles.Instance.Styler.Buttons.Button.HardCopy();

            _style.Style.margin.top = 30;
            _style.Style.margin.bottom = 30;
        }

        public override string                  GetKeyString(string key) => "";
        protected override string               FormDisplayString()      => "";

        protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome) => false;

        public override void Draw(SO_BuiltUi styles)
        {
            // Scales the icon size and left padding to screen width, with 1920 pixels as the base.
            // At 1280 wide, fraction is about 0.667 and size about 33.3, so padding.left becomes
            // 33 after the int cast and the icon is 33.3 square. That padding keeps the text clear
            // of the icon drawn at the button's top-left corner.
            float fraction = Screen.width / 1920f;
            float size = 50f * fraction;

            // Style
            _style.Style.padding.left = (int)size;
            _style.Style.padding.right = 5;
            _style.Style.padding.top = 5;
            _style.Style.padding.bottom = 5;
            // Tints are taken on every Draw, so a card turns gray-on-green as soon as its segment
            // is completed.
            _style.TextTintOnceOff    = TextColor.GetFromSubject(_segment);
            _style.BackgroundTintOnceOff    = Color.GetFromSubject(_segment);
            _style.WrapOnceOff        = WrapText;
            _style.JustifyOnceOff     = Justify;
            _style.Style.fontSize     = Styles.Instance.FontSize;

            // Content
            String displayString = _segment.Name;

            if (_upNext)
            {
                displayString = _locFile.Format("String_UpNext", "<i>up next...</i>\n{0}", _segment.Name);
            }

            // LayoutButton gets ToolTipCode as its tooltip, so GUI.tooltip matches it while this
            // button is hovered and the card's own tip is shown.
            InputType status = _style.LayoutButton(displayString , ToolTipCode, GetOptions());

            if( GUI.tooltip == ToolTipCode )
                TipDisplayer.Instance.SetTip( GetToolTip );

            // Taken straight after the button, so the rectangle is the button's. Every overlay
            // below is placed from it and drawn after the button, so it sits on top.
            Rect rect = GUILayoutUtility.GetLastRect();

            if (status == InputType.LeftClick)
            {
                // The callback runs inside Draw, and the rest of this frame's drawing still
                // happens afterwards.
                _onClick(_segment);
            }

            Rect icon = new Rect(rect.x, rect.y, size, size);

            // Sources not listed in this chain get no icon.
            if (_segment.Source == KnowledgeSource.Building_Guide)
            {
                GUI.DrawTexture(icon, R_Icons.MenuOpenBuildGuide.Get());
            }
            else if (_segment.Source == KnowledgeSource.In_Game_Manual_Page)
            {
                GUI.DrawTexture(icon, R_Icons.MenuOpenManual.Get());
            }
            else if (_segment.Source == KnowledgeSource.Interactive_Tutorial_Scene)
            {
                GUI.DrawTexture(icon, R_Icons.MenuLearnToPlay.Get());
            }
            else if (_segment.Source == KnowledgeSource.External_Guide)
            {
                GUI.DrawTexture(icon, R_Icons.MenuVideo.Get());
            }
            else if (_segment.Source == KnowledgeSource.Test_Range)
            {
                GUI.DrawTexture(icon, R_Icons.MenuStartDesigner.Get());
            }
            else if (_segment.Source == KnowledgeSource.Mission)
            {
                GUI.DrawTexture(icon, R_Icons.MenuMissionSetup.Get());
            }

            if (_segment.SegmentCompleted)
            {
                // Example: a 200 by 100 card at (0,0) gets a 120 by 60 tick at (120,40), reaching
                // 40 past the card's right edge.
                Rect tickRect = new Rect(rect.x + rect.width * 0.6f, rect.y + rect.height * 0.4f, rect.width * 0.6f, rect.height * 0.6f);
                GUI.DrawTexture(tickRect, R_Icons.GreenTick.Get());
            }

            if (Arrow == Arrow.Right)
            {
                // Right and Left arrows are strips a fifth of the card's width and its full
                // height, drawn just outside that side. Down is a strip a fifth of the card's
                // height and its full width, drawn just below it.
                Rect arrowRect = new Rect(rect.x + rect.width, rect.y, rect.width * 0.2f, rect.height);
                GUI.DrawTexture(arrowRect, R_Icons.RightArrow.Get());
            }
            else if (Arrow == Arrow.Left)
            {
                Rect arrowRect = new Rect(rect.x - rect.width * 0.2f, rect.y, rect.width * 0.2f, rect.height);
                GUI.DrawTexture(arrowRect, R_Icons.LeftArrow.Get());
            }
            else if (Arrow == Arrow.Down)
            {
                Rect arrowRect = new Rect(rect.x, rect.y + rect.height, rect.width, rect.height * 0.2f);
                GUI.DrawTexture(arrowRect, R_Icons.ArrowDown.Get());
            }



        }

        public override IToolTip GetToolTip { get; }
    }
}
