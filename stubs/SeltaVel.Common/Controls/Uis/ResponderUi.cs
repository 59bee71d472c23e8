// Replacement for the framework's ResponderUi, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Controls.Uis
{
	/// <summary>
	/// The control window of a block: one tab for each of its responding modules and each of its
	/// stimulus modules, its special tab, and whatever extra builders add.
	/// </summary>
	public class ResponderUi : ConsoleUi<object>
	{
		private readonly string _title;
		private readonly Func<ConsoleWindow, SuperScreen> _specialTab;
		private readonly List<Action<ConsoleWindow>> _extraBuilders = new List<Action<ConsoleWindow>>();

		public ResponderUi(object block, object settings, string title, Func<ConsoleWindow, SuperScreen> specialTab = null) : base(block)
		{
			Settings = settings;
			_title = title;
			_specialTab = specialTab;
		}

		public object Settings { get; private set; }

		public List<NamedItem<IRespondingModule>> RespondingModule { get; } = new List<NamedItem<IRespondingModule>>();

		public List<NamedItem<AdvStimuliiModule>> ControlModule { get; } = new List<NamedItem<AdvStimuliiModule>>();

		public void AddExtraBuilder(Action<ConsoleWindow> builder)
		{
			if (builder != null)
			{
				_extraBuilders.Add(builder);
			}
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, _title, WindowSizing.GetCentralLarge());
			// The window's tabs are the ones built here, the first of them shown.
			window.AllScreens.Clear();
			foreach (NamedItem<IRespondingModule> item in RespondingModule)
			{
				window.AllScreens.Add(new RespondingModuleTab(window, Settings, item.Item, item.Name));
			}
			foreach (NamedItem<AdvStimuliiModule> item in ControlModule)
			{
				window.AllScreens.Add(new ControlUiTab(window, item.Item, item.Name));
			}
			if (_specialTab != null)
			{
				SuperScreen special = _specialTab(window);
				if (special != null)
				{
					window.AllScreens.Add(special);
				}
			}
			foreach (Action<ConsoleWindow> builder in _extraBuilders)
			{
				builder(window);
			}
			return window;
		}
	}
}
