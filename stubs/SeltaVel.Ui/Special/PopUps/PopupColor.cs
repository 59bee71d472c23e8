// Replacement for the framework's PopupColor, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ui.Special.PopUps
{
	/// <summary>Asks for a colour; each change and the final colour go to the actions.</summary>
	public class PopupColor : PopupAbstract
	{
		public static ILocFile _locFile = Loc.GetFile("Ui_PopupColor");

		public readonly ColorSubject _focus;

		public bool DispAlpha = true;

		public bool DispCopyPasteButtons;

		public readonly object Extra;

		public PopupColor(string title, Color start, Action<Color> onChange, Action<Color> onFinish = null, bool dispAlpha = true, object extra = null) : base(title)
		{
			_focus = new ColorSubject(start, onChange, onFinish);
			DispAlpha = dispAlpha;
			Extra = extra;
		}

		public PopupColor(string title, Color start, Action<Color> onChange, bool dispAlpha, object extra = null)
			: this(title, start, onChange, null, dispAlpha, extra)
		{
		}

		/// <summary>Adds the colour controls to the pop-up's window; those that derive add more.</summary>
		protected virtual void AddContentToWindow(ConsoleWindow window)
		{
		}

		/// <summary>The colour being picked and what to tell when it changes.</summary>
		public class ColorSubject
		{
			public Color Color;

			private readonly Action<Color> _onChange;

			private readonly Action<Color> _onFinish;

			public ColorSubject(Color color, Action<Color> onChange, Action<Color> onFinish)
			{
				Color = color;
				_onChange = onChange;
				_onFinish = onFinish;
			}

			public void Set(Color color)
			{
				Color = color;
				Apply();
			}

			public void Apply()
			{
				if (_onChange != null)
				{
					_onChange(Color);
				}
			}

			public void Finish()
			{
				if (_onFinish != null)
				{
					_onFinish(Color);
				}
			}
		}
	}
}
