using System;
using System.Text;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// Options tab listing the first count actions of a key map with their keys. Clicking an
	/// action's key button waits for the next key press and binds that key, together with the
	/// modifier keys held at the time; Escape cancels. The map is saved when the tab is left.
	/// </summary>
	public class KeyMappingUi<TInput> : SuperScreen<KeyMap<TInput>> where TInput : struct, Enum
	{
		private static readonly KeyCode[] AllKeys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

		private readonly int _count;

		private readonly Func<int, TInput> _fromIndex;

		private TInput? _listeningFor;

		public KeyMappingUi(ConsoleWindow window, KeyMap<TInput> focus, int count, Func<int, TInput> fromIndex) : base(window, focus)
		{
			_count = count;
			_fromIndex = fromIndex;
			Name = new Content("Key mapping", new ToolTip("Change the keys used to play the game.", 200f));
			OnDeselectTab = source =>
			{
				_listeningFor = null;
				ProfileManager.Instance.Save(module => module == _focus);
			};
		}

		public override void Build()
		{
			CreateHeader("Key mapping", new ToolTip("Click a key to change it, then press the new key (with Shift, Ctrl or Alt if wanted). Escape cancels.", 300f));
			ScreenSegmentStandardHorizontal top = CreateStandardHorizontalSegment();
			top.AddInterpretter(Button.Quick("Reset all keys to defaults", new ToolTip("Puts every key in this list back to its default.", 200f), () =>
			{
				_listeningFor = null;
				_focus.ResetToDefaults();
			}));

			ScreenSegmentTable table = CreateTableSegment(2, _count);
			table.eTableOrder = ScreenSegmentTable.TableOrder.Horizontal;
			for (int i = 0; i < _count; i++)
			{
				TInput input = _fromIndex(i);
				if (!Enum.IsDefined(typeof(TInput), input))
				{
					continue;
				}
				table.AddInterpretter(StringDisplay.Quick(Describe(input)));
				table.AddInterpretter(new SubjectiveButton<KeyMap<TInput>>(_focus,
					M.m<KeyMap<TInput>>(map => ButtonText(map, input)),
					M.m<KeyMap<TInput>>(map => (IToolTip)new ToolTip("Click, then press the key to use for " + Describe(input) + ".", 200f)),
					null,
					map => _listeningFor = input));
			}
		}

		/// <summary>
		/// The text of an action's key button. While the button waits for a key it also reads the
		/// keyboard, since the text is asked for every frame the tab is drawn.
		/// </summary>
		private string ButtonText(KeyMap<TInput> map, TInput input)
		{
			if (_listeningFor.HasValue && _listeningFor.Value.Equals(input))
			{
				PollForNewKey(map, input);
				if (_listeningFor.HasValue)
				{
					return "<press a key>";
				}
			}
			return map.GetKeyDef(input).ToString();
		}

		private void PollForNewKey(KeyMap<TInput> map, TInput input)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				_listeningFor = null;
				return;
			}
			foreach (KeyCode key in AllKeys)
			{
				if (key == KeyCode.None || IsModifier(key) || !Input.GetKeyDown(key))
				{
					continue;
				}
				map.SetKeyDef(input, new KeyDef(key, KeyDef.HeldModifiers()));
				_listeningFor = null;
				return;
			}
			// A modifier key on its own is bound when it is released with nothing else pressed.
			foreach (KeyCode key in AllKeys)
			{
				if (IsModifier(key) && Input.GetKeyUp(key))
				{
					map.SetKeyDef(input, new KeyDef(key, KeyMod.None));
					_listeningFor = null;
					return;
				}
			}
		}

		/// <summary>
		/// The first name the enum declares for the value; later names for the same value are
		/// other spellings kept for old code.
		/// </summary>
		private static string CanonicalName(TInput input)
		{
			foreach (System.Reflection.FieldInfo field in typeof(TInput).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
			{
				if (field.GetValue(null).Equals(input))
				{
					return field.Name;
				}
			}
			return input.ToString();
		}

		private static bool IsModifier(KeyCode key)
		{
			return key == KeyCode.LeftShift || key == KeyCode.RightShift || key == KeyCode.LeftControl || key == KeyCode.RightControl || key == KeyCode.LeftAlt || key == KeyCode.RightAlt;
		}

		/// <summary>
		/// The action's name with spaces between its words: "BuildCameraZoomIn" becomes
		/// "Build camera zoom in".
		/// </summary>
		private static string Describe(TInput input)
		{
			string name = CanonicalName(input).Replace('_', ' ');
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				bool wordStart = i > 0 && char.IsUpper(c) && name[i - 1] != ' ' && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1])));
				if (wordStart)
				{
					text.Append(' ');
					text.Append(char.ToLowerInvariant(c));
				}
				else
				{
					text.Append(i == 0 ? char.ToUpperInvariant(c) : c);
				}
			}
			return text.ToString();
		}
	}
}
