// Replacement for the framework's ConsoleUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A console GUI about a subject: on activation it builds its windows through BuildInterface.</summary>
	public abstract class ConsoleUi<T> : ThrowAwayObjectGui<T>, IConsoleUi
	{
		public readonly List<ConsoleWindow> Windows = new List<ConsoleWindow>();

		List<ConsoleWindow> IConsoleUi.Windows => Windows;

		/// <summary>A GUI whose subject is given when it is activated.</summary>
		protected ConsoleUi()
		{
		}

		protected ConsoleUi(T focus) : base(focus)
		{
		}

		protected virtual float RefreshTime
		{
			get { return 0f; }
		}

		protected virtual float ScreenRefreshTime
		{
			get { return 0f; }
		}

		/// <summary>Makes the windows of this GUI; GUIs override it. This one makes one empty window.</summary>
		protected virtual ConsoleWindow BuildInterface(string suggestedName = "")
		{
			return NewWindow(0, suggestedName, WindowSizing.GetCentralLarge());
		}

		/// <summary>A new window of this GUI, kept in Windows in place of the one of the same id that an earlier build
		/// made (a GUI may instead keep its window from build to build, as the lobby does).</summary>
		protected ConsoleWindow NewWindow(int id, string name, IRectangle rectangle)
		{
			ConsoleWindow window = new ConsoleWindow(this, id, name, rectangle);
			Windows.RemoveAll(w => w.Id == id);
			Windows.Add(window);
			return window;
		}

		protected ConsoleWindow NewWindow(Enum id, string name, IRectangle rectangle)
		{
			return NewWindow(Convert.ToInt32(id), name, rectangle);
		}

		public override void OnActivateGui()
		{
			Build();
		}

		private void Build()
		{
			BuildInterface("");
			foreach (ConsoleWindow window in Windows)
			{
				foreach (ConsoleUiScreen screen in window.AllScreens)
				{
					screen.RebuildScreenOnly();
				}
			}
		}

		/// <summary>Ticks the shown screen of each window.</summary>
		public override void LateUpdateWhenActive()
		{
			foreach (ConsoleWindow window in Windows.ToArray())
			{
				window.Screen?.LateUpdateWhenActive();
			}
		}

		/// <summary>Draws the shown screen of each window; the stand-in GUI draws nothing else.</summary>
		public override void OnGui()
		{
			foreach (ConsoleWindow window in Windows.ToArray())
			{
				window.Screen?.OnGui();
			}
		}

		/// <summary>Rebuilds the contents of every screen, keeping the windows.</summary>
		public void TriggerScreenRebuild()
		{
			foreach (ConsoleWindow window in Windows)
			{
				foreach (ConsoleUiScreen screen in window.AllScreens)
				{
					screen.RebuildScreenOnly();
				}
			}
		}

		/// <summary>Builds the windows again from the subject.</summary>
		public void TriggerRebuild()
		{
			if (MenuActive)
			{
				Build();
			}
		}

		public virtual void WindowClosed(ConsoleWindow window)
		{
			Windows.Remove(window);
			if (Windows.Count == 0)
			{
				DeactivateGui(GuiDeactivateType.Standard);
			}
		}

		public virtual bool OnBeforeWindowClose()
		{
			return true;
		}

		public virtual bool StillHasAValidSubject()
		{
			return _focus != null;
		}

		protected IVS<string, T> m(Func<T, string> fn)
		{
			return M.m(fn);
		}

		protected IVS<IToolTip, T> m(Func<T, IToolTip> fn)
		{
			return M.m(fn);
		}

		protected IVS<Color, T> m(Func<T, Color> fn)
		{
			return M.m(fn);
		}

		protected VA<TValue> m<TValue>(TValue value)
		{
			return new VA<TValue>(value);
		}

		protected IVS<string, TS> m<TS>(Func<TS, string> fn)
		{
			return M.m(fn);
		}

		protected IVS<IToolTip, TS> m<TS>(Func<TS, IToolTip> fn)
		{
			return M.m(fn);
		}

		protected IVS<Color, TS> m<TS>(Func<TS, Color> fn)
		{
			return M.m(fn);
		}

		protected IVS<float, TS> m<TS>(Func<TS, float> fn)
		{
			return M.m(fn);
		}

		protected IVS<bool, TS> m<TS>(Func<TS, bool> fn)
		{
			return M.m(fn);
		}

		protected IVS<string, TS> m<TS>(string value)
		{
			return M.m<TS>(value);
		}

		protected IVS<IToolTip, TS> m<TS>(IToolTip value)
		{
			return M.m<TS>(value);
		}

		protected IVS<float, TS> m<TS>(float value)
		{
			return M.m<TS>(value);
		}

		protected VConst<SeltaVel.Ui.Consoles.Styles.StylePlus, TS> m<TS>(SeltaVel.Ui.Consoles.Styles.StylePlus value)
		{
			return M.m<TS>(value);
		}

		protected VA<TValue> m<TValue>(Func<TValue> fn)
		{
			return M.m(fn);
		}
	}
}
