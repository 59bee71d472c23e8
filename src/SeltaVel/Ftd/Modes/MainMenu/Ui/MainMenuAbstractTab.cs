/*
 * Lays out the buttons of a main menu tab while a subclass's Build runs. At most one vertical
 * segment and one horizontal row are open at a time. Button appends to the vertical segment and
 * ButtonHorizontal appends to the row, and each of them closes the other, so consecutive calls of
 * one kind form one block. Header, description and info calls insert segments of their own. The B
 * overloads only create tooltip buttons bound to the focused MainMenu, and Done pads the last
 * block and can add a tip of the day, so call order in Build decides the layout.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Field;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public abstract class MainMenuAbstractTab : SuperScreen<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>
	{
		protected MainMenuAbstractTab(ConsoleWindow window, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
		{
		}

		/// <summary>
		/// If a vertical segment is open, a zero-size Blank is appended to it and it is closed, so
		/// the next Button call starts a new segment below the header. An open horizontal row is
		/// not closed here.
		/// </summary>
		protected void MakeHeader(string header, string tip)
		{
			if (this._currentStandard != null)
			{
				Blank blank = this._currentStandard.AddInterpretter<Blank>(new Blank(0f));
				this._currentStandard = null;
			}
			ScreenSegmentHeader sectionHeader = this.CreateHeader(header, new ToolTip(tip, 200f), InsertPosition.Normal);
		}

		protected void ModeDescription(string description)
		{
			// Always makes a new segment and leaves the open button segments as they are. The text
			// wraps and gets the same top padding as the first button.
			ScreenSegmentStandard screenSegmentStandard = this.CreateStandardSegment(InsertPosition.Normal);
			StringDisplay stringDisplay = screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(description));
			stringDisplay.WrapText = new bool?(true);
			screenSegmentStandard.SpaceAbove = this._topBottomSpace;
		}

		/// <summary>
		/// The vertical segment that consecutive Button calls append to, or null when none is open.
		/// </summary>
		private ScreenSegmentStandard _currentStandard;

		/// <summary>
		/// The horizontal row that consecutive ButtonHorizontal calls append to, or null after
		/// Button or EndHorizontalButton closes it.
		/// </summary>
		private ScreenSegmentStandardHorizontal _currentHorizontal;

		/// <summary>
		/// True until the first Button or ButtonHorizontal call, and only the segment that call
		/// creates gets the top padding.
		/// </summary>
		protected bool _first = true;

		/// <summary>
		/// Returns the same instance it was given, so callers can set more properties after adding
		/// it. Inside one segment, every button after the first is preceded by a zero-size Blank:
		/// three calls give A, Blank, B, Blank, C.
		/// </summary>
		protected T Button<T>(T interpretter)
		where T : IInterpretter
		{
			if (this._currentStandard == null)
			{
				this._currentStandard = this.CreateStandardSegment(InsertPosition.Normal);
				if (this._first)
				{
					this._currentStandard.SpaceAbove = this._topBottomSpace;
				}
				// When the previous block was a row, the row is closed and the new segment begins
				// with a Blank.
				if (this._currentHorizontal != null)
				{
					this._currentHorizontal = null;
					Blank blank = this._currentStandard.AddInterpretter<Blank>(new Blank(0f));
				}
			}
			else
			{
				Blank blank = this._currentStandard.AddInterpretter<Blank>(new Blank(0f));
			}
			this._currentStandard.AddInterpretter<T>(interpretter);
			this._first = false;
			return interpretter;
		}

		protected void Info(string info)
		{
			// Info does not touch _currentStandard, so a later Button call still appends to the
			// segment that was open before this one.
			ScreenSegmentStandard screenSegmentStandard = this.CreateStandardSegment(InsertPosition.Normal);
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(info));
			screenSegmentStandard.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
		}

		/// <summary>
		/// Unlike Button, no Blank is placed between buttons in a row. Moving from a vertical
		/// block, the open segment gets a trailing Blank and is closed.
		/// </summary>
		protected T ButtonHorizontal<T>(T interpretter)
		where T : IInterpretter
		{
			if (this._currentHorizontal == null)
			{
				this._currentHorizontal = this.CreateStandardHorizontalSegment();
				if (this._first)
				{
					this._currentHorizontal.SpaceAbove = this._topBottomSpace;
				}
				if (this._currentStandard != null)
				{
					Blank blank = this._currentStandard.AddInterpretter<Blank>(new Blank(0f));
					this._currentStandard = null;
				}
			}
			this._currentHorizontal.AddInterpretter<T>(interpretter);
			this._first = false;
			return interpretter;
		}

		/// <summary>
		/// Does nothing when no row is open. Otherwise the row is closed, so the next
		/// ButtonHorizontal starts a new row, and a zero-size space is added.
		/// </summary>
		protected void EndHorizontalButton()
		{
			if (this._currentHorizontal != null)
			{
				this._currentHorizontal = null;
				this.CreateSpace(0);
			}
		}

		/// <summary>
		/// None of the B overloads adds anything to a segment. Pass the result to Button or
		/// ButtonHorizontal.
		/// </summary>
		public SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> B(string name, string tip, Action<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> action)
		{
			return SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>.Quick(this._focus, name, new ToolTip(tip, 200f), action);
		}

		public SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> B(IVS<string, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> display, string tip, Action<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> action)
		{
			return new SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, display, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(tip, 200f)), null, action, new string[0]);
		}

		public SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> B(string name, string tip, Texture2D texture, Action<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> action)
		{
			// The icon button is made square. If the fractional height comes to 54 pixels, the
			// width is set to 54 pixels too. The width is read once here, so it stays at that
			// pixel count while the height stays fractional.
			FractionalSizing fractionalSizing = new FractionalSizing(0.05f, Dimension.Height);
			SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> subjectiveButtonWithSeparateIcon = SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>.Quick(this._focus, name, texture, new ToolTip(tip, 200f), action);
			subjectiveButtonWithSeparateIcon.PrescribedHeight = fractionalSizing;
			subjectiveButtonWithSeparateIcon.PrescribedWidth = new PixelSizing(fractionalSizing.Pixels, Dimension.Width);
			return subjectiveButtonWithSeparateIcon;
		}

		public SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> B(IVS<string, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> name, string tip, Texture2D texture, Action<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> action)
		{
			FractionalSizing fractionalSizing = new FractionalSizing(0.05f, Dimension.Height);
			SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> subjectiveButtonWithSeparateIcon = new SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(this._focus, name, M.m<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(new ToolTip(tip, 200f)), null, action, texture, new string[0]);
			subjectiveButtonWithSeparateIcon.PrescribedHeight = fractionalSizing;
			subjectiveButtonWithSeparateIcon.PrescribedWidth = new PixelSizing(fractionalSizing.Pixels, Dimension.Width);
			return subjectiveButtonWithSeparateIcon;
		}

		/// <summary>
		/// Pads below the last block: the open vertical segment if there is one, otherwise the open
		/// row, never both. With tipOfDay, a tip segment of at least 100 pixels follows, with 20
		/// below it.
		/// </summary>
		protected void Done(bool tipOfDay = true)
		{
			if (this._currentStandard != null)
			{
				this._currentStandard.SpaceBelow = this._topBottomSpace;
			}
			else if (this._currentHorizontal != null)
			{
				this._currentHorizontal.SpaceBelow = this._topBottomSpace;
			}
			if (tipOfDay)
			{
				ScreenSegmentStandard screenSegmentStandard = this.CreateStandardSegment(InsertPosition.Normal);
				screenSegmentStandard.AddInterpretter<TipOfTheDayDisplay>(new TipOfTheDayDisplay()
				{
					PrescribedMinHeight = new PixelSizing(100f, Dimension.Height)
				});
				screenSegmentStandard.SpaceBelow = 20f;
			}
		}

		/// <summary>
		/// Public and 40 by default. It is used above the first button and a mode description, and
		/// below the last block.
		/// </summary>
		public float _topBottomSpace = 40f;
	}
}
