/*
 * Shows one row per kind of game rule constant and edits the matching attribute of the
 * GameConstantsConfiguration focus. The ChangeStage given to the constructor decides what may be
 * edited. AllAttributeTypes finds the kinds by reflection, Describe turns each type name into a
 * label, and every value edit goes through CanEditValue. At Stage2 a value changes only when its
 * AllowModification flag is on, and the lock toggle is left out. At any other stage values are
 * always editable, and each row gains a toggle that sets that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// Tab for editing a set of game rule constants (damage factor, mass factor and the rest).
	/// Each constant shows whether it is set, its value, and, for designers, whether the player
	/// may change it.
	/// </summary>
	public class GameConfigPanelFtd : SuperScreen<GameConstantsConfiguration>
	{
		/// <summary>
		/// Bounds of every value bar: each constant is a factor from 0.1x to 10x, whatever its
		/// default.
		/// </summary>
		private const float MinimumFactor = 0.1f;

		private const float MaximumFactor = 10f;

		private readonly ChangeStage _stage;

		public GameConfigPanelFtd(ConsoleWindow window, GameConstantsConfiguration focus, ChangeStage stage) : base(window, focus)
		{
			_stage = stage;
			Name = new Content("Game rules", new ToolTip("Change the constants of the game rules.", 200f));
		}

		/// <summary>
		/// Every kind of game rule constant in the game, in name order.
		/// </summary>
		public static List<Type> AllAttributeTypes()
		{
			// Only concrete subclasses with a public parameterless constructor are listed.
			// Ordering by type name keeps the rows in the same order each time the tab is built.
			return typeof(GameConfigAttribute).Assembly.GetTypes()
				.Where(t => t.IsSubclassOf(typeof(GameConfigAttribute)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				.OrderBy(t => t.Name)
				.ToList();
		}

		public override void Build()
		{
			CreateHeader("Game rules", new ToolTip(HeaderTip(), 300f));
			ScreenSegmentStandardHorizontal top = CreateStandardHorizontalSegment();
			top.AddInterpretter(Button.Quick("Reset all", new ToolTip("Puts every constant that may be changed back to its default.", 200f), () =>
			{
				foreach (GameConfigAttribute attribute in _focus.Attributes)
				{
					if (CanEditValue(attribute))
					{
						// The lock flag is saved and put back around Reset, so Reset all changes
						// values only and leaves AllowModification as it was.
						bool allow = attribute.AllowModification;
						attribute.Reset();
						attribute.AllowModification = allow;
					}
				}
			}));

			foreach (Type type in AllAttributeTypes())
			{
				GameConfigAttribute attribute = _focus.GetAttribute(type);
				string name = Describe(type);
				ScreenSegmentStandardHorizontal row = CreateStandardHorizontalSegment();
				row.AddInterpretter(new SubjectiveToggle<GameConfigAttribute>(attribute,
					a => name,
					a => new ToolTip(CanEditValue(a) ? "Use the value set here for " + name + " rather than the default." : name + " has been locked by the world or the game instance.", 200f),
					(a, on) =>
					{
						if (CanEditValue(a))
						{
							a.Modified = on;
						}
					},
					(a, on) => on ? "Set" : "Default",
					a => a.Modified));
				// When the constant is not set, the bar shows its default. Moving the bar stores
				// the value and marks it set, so the Set toggle turns on by itself. For example,
				// with a default of 1, dragging to 1.5 stores 1.5, sets Modified and shows 1.50x.
				row.AddInterpretter(new SubjectiveFloatClampedWithBar<GameConfigAttribute>(
					M.m<GameConfigAttribute>(a => MinimumFactor),
					M.m<GameConfigAttribute>(a => MaximumFactor),
					M.m<GameConfigAttribute>(a => a.Modified ? a.Value : a.DefaultValue),
					M.m<GameConfigAttribute>(a => 0.05f),
					attribute,
					M.m<GameConfigAttribute>(a => name + ": {0}"),
					(a, value) =>
					{
						if (CanEditValue(a))
						{
							a.Value = value;
							a.Modified = true;
						}
					},
					(a, value) => value.ToString("0.00") + "x"));
				// Only stages other than Stage2 may lock or unlock a constant, so this toggle
				// never appears at Stage2.
				if (_stage != ChangeStage.Stage2)
				{
					row.AddInterpretter(new SubjectiveToggle<GameConfigAttribute>(attribute,
						a => "Player may change",
						a => new ToolTip("When off, players cannot change " + name + " in their options.", 200f),
						(a, on) => a.AllowModification = on,
						(a, on) => on ? "Allowed" : "Locked",
						a => a.AllowModification));
				}
			}
		}

		private bool CanEditValue(GameConfigAttribute attribute)
		{
			// True at every stage except Stage2; at Stage2 it follows the constant's
			// AllowModification flag.
			return _stage != ChangeStage.Stage2 || attribute.AllowModification;
		}

		private string HeaderTip()
		{
			switch (_stage)
			{
				case ChangeStage.WorldScriptable:
					return "The constants this world starts every game with. Lock a constant to keep players from changing it.";
				case ChangeStage.Instance:
					return "The constants of this game, over those of the world. Lock a constant to keep players from changing it.";
				default:
					return "Your own choice of constants. Constants locked by the world or the game cannot be changed.";
			}
		}

		/// <summary>
		/// "DamageFactorAttribute" becomes "Damage factor".
		/// </summary>
		private static string Describe(Type type)
		{
			// A trailing Attribute is dropped. Then each capital that follows a lower-case letter
			// becomes a space and its lower-case form. Capitals after capitals stay joined, so a
			// name such as APSLimitAttribute becomes APSLimit.
			string name = type.Name.EndsWith("Attribute") ? type.Name.Substring(0, type.Name.Length - "Attribute".Length) : type.Name;
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]))
				{
					text.Append(' ');
					text.Append(char.ToLowerInvariant(c));
				}
				else
				{
					text.Append(c);
				}
			}
			return text.ToString();
		}
	}
}
