// Replacement for the framework's EmailLogUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Examples.LogFileEmailing
{
	/// <summary>A console GUI to write a message and send the log file with it.</summary>
	public class EmailLogUi : ConsoleUi<EmailLog>
	{
		public EmailLogUi(EmailLog focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Send log file", WindowSizing.GetCentralSmall());
			window.Screen.CreateStandardSegment().AddInterpretter(TextInput<EmailLog>.Quick(_focus, M.m<EmailLog>(e => e.Message), "Message", new ToolTip("What were you doing when the problem happened?"), (e, s) => e.Message = s));
			window.Screen.CreateStandardSegment().AddInterpretter(SubjectiveButton<EmailLog>.Quick(_focus, "Send", new ToolTip("Send the log file"), e => e.Send()));
			window.Screen.CreateStandardSegment().AddInterpretter(SubjectiveDisplay<EmailLog>.Quick(_focus, M.m<EmailLog>(e => e.LastError ?? "")));
			return window;
		}
	}
}
