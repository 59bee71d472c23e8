/*
 * Renders one listed game as a clickable button in the join list. The label shows name, host,
 * player count, comment, planet and map, and ping. The text is coloured grey when full, magenta
 * when password protected and green otherwise. A tooltip describes the password and ocean type. A
 * left click hands the game to the supplied callback, and a selection test sets the card's width.
 * The console-interpreter overrides return empty text or false, so the card accepts no typed
 * input.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Join {
    public class ServerCard : InterpretterAbstract {
        public static ILocFile _locFile;

        static ServerCard() {
            ServerCard._locFile = Loc.GetFile("Multiplayer_JoinMenuGUI");
        }

        private readonly MpGameData _segment;

        private readonly Action<MpGameData> _onClick;

        private readonly Func<MpGameData, bool> _isSelected;

        private readonly bool _upNext;

        public IVS<Color, MpGameData> TextColor;
        private StylePlus _style;

        public ServerCard(MpGameData segment, Action<MpGameData> onClick, Func<MpGameData, bool> isSelected) : base(new string[0]) {
            this._segment = segment;
            this._onClick = onClick;
            this._isSelected = isSelected;
            this.Justify = new TextAnchor?(TextAnchor.UpperLeft);
            this.PrescribedWidth = new FractionalSizing(0.3f, Dimension.Width);
            this.WrapText = new bool?(true);
            // Full is tested first, so a full password-protected game shows grey.
            this.TextColor = M.m((MpGameData I) => I.Full ? Color.gray : I.PasswordProtected ? Color.magenta : Color.green);
            // Margins are changed on the copy kept by this card.
            this._style = ConsoleStyles.Instance.Styler.Buttons.Button.HardCopy();
            this._style.Style.margin.top = 30;
            this._style.Style.margin.bottom = 30;
        }

        /// <summary>
        /// Builds a new tooltip on each read: an optional password warning line, then the ocean
        /// simulation type taken from the host's advertised flag.
        /// </summary>
        public override IToolTip GetToolTip {
            get {
                StringBuilder stringBuilder = new StringBuilder();
                if (this._segment.PasswordProtected) {
                    stringBuilder.AppendLine(ServerCard._locFile.Get("Info_PasswordProtected", "<color=red>Password protected server</color>"));
                }

                stringBuilder.AppendLine(this._segment.UsesGpuOcean ? ServerCard._locFile.Get("Info_OceanType_GPU", "GPU Ocean simulation") : ServerCard._locFile.Get("Info_OceanType_CPU", "CPU Ocean simulation"));
                return new ToolTip(stringBuilder.ToString(), 200f) {
                    TipWidth = new FractionalSizing(0.3f, Dimension.Width)
                };
            }
        }

        public override string GetKeyString(string key) {
            return "";
        }

        protected override string FormDisplayString() {
            return "";
        }

        protected override bool ProcessInputOnceKeyFound(List<string> wordsInInputExcludingKey, bool apply, ref string outcome) {
            return false;
        }

        public override void Draw(SO_BuiltUi styles) {
            this._style.Style.padding.left = 5;
            this._style.Style.padding.right = 5;
            this._style.Style.padding.top = 5;
            this._style.Style.padding.bottom = 5;
            // A selected card is drawn narrower (0.3 of the width) than unselected ones (0.35).
            if (this._isSelected(this._segment)) {
                this.PrescribedWidth = new FractionalSizing(0.3f, Dimension.Width);
            } else {
                this.PrescribedWidth = new FractionalSizing(0.35f, Dimension.Width);
            }

            // The once-off tint, wrap and justify values are set again on every draw.
            this._style.TextTintOnceOff = this.TextColor.GetFromSubject(this._segment);
            this._style.WrapOnceOff = this.WrapText;
            this._style.JustifyOnceOff = this.Justify;
            this._style.Style.fontSize = ConsoleStyles.Instance.FontSize;
            // The first line reads, for example, "<b>Name</b> <i>Host</i> <b>[2/4]</b>", followed
            // by progressively indented lines for the comment, planet with map, and ping.
            StringBuilder stringBuilder = new StringBuilder("<b>" + this._segment.GameName + "</b> <i>" + this._segment.HostDisplayName + "</i> <b>" + this._segment.ConnectedPlayersString + "</b>\n");
            stringBuilder.AppendLine("\t\"" + this._segment.Comment + "\"");
            stringBuilder.AppendLine("\t\t" + this._segment.PlanetName + " (" + this._segment.MapName + ")");
            stringBuilder.Append("\t\t\t" + this._segment.PingTime);
            // Debug builds append the proxy endpoint, the direct addresses with port and guid, and
            // the NAT flag.
            if (Aux.IsDebugBuild()) {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(string.Format("PROX {0}   :{1} :{2}", this._segment.ProxyIp, this._segment.ProxyPort, this._segment.ProxyGuid));
                stringBuilder.AppendLine(string.Format("MAIN {0}   :{1}   :{2}", this._segment.IpString, this._segment.Port, this._segment.HostData.guid));
                stringBuilder.Append(string.Format("USE NAT {0}", this._segment.UseNat));
            }

            InputType inputType = this._style.LayoutButton(stringBuilder.ToString(), base.ToolTipCode, this.GetOptions());
            // The button is drawn with this card's tooltip code, so a match means the pointer is
            // over this card.
            if (GUI.tooltip == base.ToolTipCode) {
                TipDisplayer.Instance.SetTip(this.GetToolTip);
            }

            // Only a left click selects the game; other input is ignored.
            if (inputType == InputType.LeftClick) {
                this._onClick(this._segment);
            }
        }
    }
}
