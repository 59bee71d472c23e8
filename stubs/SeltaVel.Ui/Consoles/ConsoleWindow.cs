// Replacement for the framework's ConsoleWindow, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A window of a console GUI: it holds its screens (tabs) and shows one of them.</summary>
	public class ConsoleWindow
	{
		public readonly IConsoleUi _governingUi;

		public readonly int Id;

		public string Name;

		public IRectangle Rectangle;

		public readonly List<ConsoleUiScreen> AllScreens = new List<ConsoleUiScreen>();

		private ConsoleUiScreen _screen;

		public bool DisplayTextPrompt = true;

		public bool DisplayCloseButton = true;

		public bool DisplayStoreForLaterButton;

		public bool DisplayAnImage;

		public BackgroundType BackgroundType = BackgroundType.Window;

		public Color HeaderTint = Color.white;

		public ISizing MinimumWindowWidth;

		public ISizing MinimumWindowHeight;

		public readonly List<KeyValuePair<ISizing, float>> AddedSizes = new List<KeyValuePair<ISizing, float>>();

		public bool Closed { get; private set; }

		public ConsoleWindow(IConsoleUi governingUi, int id, string name, IRectangle rectangle)
		{
			_governingUi = governingUi;
			Id = id;
			Name = name ?? "";
			Rectangle = rectangle;
			ConsoleUiScreen first = new ConsoleUiScreen(this);
			AllScreens.Add(first);
			_screen = first;
		}

		/// <summary>The screen shown; setting one that the window does not hold adds it. The screen left
		/// is told it was deselected, the screen shown that it was selected.</summary>
		public ConsoleUiScreen Screen
		{
			get
			{
				if ((_screen == null || !AllScreens.Contains(_screen)) && AllScreens.Count > 0)
				{
					_screen = AllScreens[0];
				}
				return _screen;
			}
			set
			{
				if (value != null && !AllScreens.Contains(value))
				{
					AllScreens.Add(value);
				}
				if (value == _screen)
				{
					return;
				}
				if (_screen != null)
				{
					_screen.DeselectTab(OnDeselectTabSource.OtherTabSelected);
				}
				_screen = value;
				if (_screen != null && _screen.OnSelectTab != null)
				{
					_screen.OnSelectTab();
				}
			}
		}

		/// <summary>The window's screens become these tabs; the first is shown.</summary>
		public void SetMultipleTabs(params ConsoleUiScreen[] tabs)
		{
			AllScreens.Clear();
			foreach (ConsoleUiScreen tab in tabs)
			{
				if (tab != null)
				{
					AllScreens.Add(tab);
				}
			}
			_screen = AllScreens.Count > 0 ? AllScreens[0] : null;
		}

		/// <summary>Holds this screen, replacing a held screen of the same type (shown in its place if that one was) or adding it.</summary>
		public void EnsureThisScreen(ConsoleUiScreen screen)
		{
			int index = AllScreens.FindIndex(s => s.GetType() == screen.GetType());
			if (index >= 0)
			{
				if (_screen == AllScreens[index])
				{
					_screen = screen;
				}
				AllScreens[index] = screen;
			}
			else
			{
				AllScreens.Add(screen);
			}
		}

		public void SelectMatchingScreen(Func<ConsoleUiScreen, bool> match)
		{
			ConsoleUiScreen found = AllScreens.Find(s => match(s));
			if (found != null)
			{
				_screen = found;
			}
		}

		public void AddSize(ISizing size, float factor = 1f)
		{
			AddedSizes.Add(new KeyValuePair<ISizing, float>(size, factor));
		}

		public void SetSizeAndPosition(IRectangle rectangle, bool keepUserChanges = false)
		{
			Rectangle = rectangle;
		}

		public void CloseWindow()
		{
			if (_screen != null)
			{
				_screen.DeselectTab(OnDeselectTabSource.WindowClosed);
			}
			Closed = true;
			ConsoleUiClosing();
		}

		private void ConsoleUiClosing()
		{
			if (_governingUi != null && _governingUi.OnBeforeWindowClose())
			{
				_governingUi.WindowClosed(this);
			}
		}
	}
}
