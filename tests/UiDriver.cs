// The shared test UI driver: boot instructions that play the user's part from beside the game's start.
//
// Usage, in a job test (see tests/GameRun.cs):
//     GameRun run = GameRun.Script(Frames, Ui.Click("Designer Mode"), Ui.Type("Profile name", "Tester"),
//         Ui.Click("Create profile"), Ui.See("Main menu"), Ui.Event("GameMenuDesired"), Ui.Frames(10),
//         GameRun.Step("CloseGame"));
// The game's own GameBootScriptManager reads the steps by their "$type" ("Tests.UiClick, Tests"; the game runs from
// the test output folder, with Tests.dll beside Game.dll) and runs them one after another, once a frame.
//  - Ui.Click(label): waits until a button a user would see with that label (rich text left out; exact, then
//    contained, case ignored) is on a shown screen of an active GUI, a window's tab of that name, or an answer of the
//    pop-up in front (GuiPopUp), then presses it (the button's Activate(), selects the tab, answers the pop-up).
//  - Ui.Type(field, text): types the text into the text box labelled so (the first one shown when field is ""), or
//    into the text pop-up in front.
//  - Ui.See(label) / Ui.NotSee(label): waits until any shown element (button, text, box, tab) with that label is
//    up / gone, without pressing anything.
//  - Ui.Event(name): raises the game event GameEvents.<name> (what the game's input code does for a key, e.g.
//    "GameMenuDesired"); Ui.Call(type, method): calls a static method without arguments (an input branch).
//  - Ui.Escape(): Ui.Key("Escape"), read by the GUI displayer (the GUI shown last is told, or the game menu is asked
//    for) and by any other key reading of the game.
//  - Ui.Frames(n): waits n frames.
//  - Ui.Key(key, frames): presses the key or mouse button of that KeyCode name ("W", "LeftShift", "Mouse0"; keys joined by
//    "+" go down together, "W+S"), holds it for the frames (1 by default) and releases it: the engine stand-in's Input
//    reports it down in the next frame, held until the release, up in the frame after the release, so the game's own key
//    reading (KeyDef.IsKey) sees it; Ui.Key(key, frames, with) holds the key named by with (e.g. "LeftShift") from the
//    press to the release.
//  - Ui.GuiClick(label): waits until an immediate-GUI button or toggle (GUI, GUILayout: the qualification screens, the
//    planet editor's tabs, the file trees drawn in them) of that label (matched as Ui.Click's) was drawn in the last
//    frame, then clicks it: the engine stand-in's GUI answers as clicked, once, the next time it is drawn. A control
//    named with GUI.SetNextControlName answers its name too: the planet editor's number boxes are named by their label,
//    their minus and plus buttons by the label and " -" / " +" (e.g. "Probability (relative) +"). A HUD icon button
//    (a picture, UiDef) answers its tooltip, the text of its tip (e.g. "Turn the AI Mainframes into patrol mode").
//  - Ui.GuiType(shown, text): types the text into the next immediate-GUI text field drawn showing the shown text ("" for
//    an empty one), or named so (as GuiClick's controls), waiting until one takes it.
//  - Ui.Mouse(x, y): puts the mouse at that point of the screen (pixels from the bottom left; the immediate GUI's y is
//    Screen.height - y), so a Ui.Key("Mouse0") clicks the GUI button under it, or the game's own mouse reading sees it.
//  - Ui.MouseMove(x, y, frames): moves the mouse by the axes "Mouse X" and "Mouse Y" for the frames (1 by default).
//  - Ui.Scroll(amount, frames): turns the mouse wheel: the axis "Mouse ScrollWheel" reads the amount (positive
//    forwards, 0.1 a notch) for the frames.
//  - Ui.Press(path) / Ui.Press(path, option): waits until the scene's object at the path (its root object's name first,
//    e.g. "BootMenu/ButtonPanel/Play") is up, then presses its uGUI Button (its onClick, what a click does), or picks
//    the option of that text in its Dropdown.
//  - Ui.Gone(path): waits until the scene has no object at the path (a uGUI menu closed, e.g. "BootMenu(Clone)").
// A boot script's steps run once the game is launched (on the game clock, which the launch starts), after the boot
// menu and the splash screen. Steps before that are given to the run as GameRun.BeforeLaunch = Ui.BeforeLaunch(steps):
// the .NET runtime's startup hook (StartupHook, below) adds a behaviour (UiBeforeLaunch) that plays them, one a frame.
// A step that finds nothing in time (maxFrames, 800 by default: ten seconds at the game's 80 frames a second)
// prints "UI driver: ..." naming the label, and fails the boot script: the run exits with code 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
	/// <summary>The JSON of the driver's steps, for the boot scripts of tests/GameRun.cs.</summary>
	public static class Ui
	{
		public const int DefaultFrames = 800;

		/// <summary>A step of a type of the test assembly, with its fields given as name and value pairs.</summary>
		public static string Step(string type, params object[] fields)
		{
			string json = "{\"$type\":\"Tests." + type + ", Tests\"";
			for (int i = 0; i + 1 < fields.Length; i += 2)
			{
				json += "," + JsonConvert.SerializeObject(fields[i]) + ":" + JsonConvert.SerializeObject(fields[i + 1]);
			}
			return json + "}";
		}

		public static string Click(string label, int maxFrames = DefaultFrames)
		{
			return Step("UiClick", "Label", label, "MaxFrames", maxFrames);
		}

		public static string Type(string field, string text, int maxFrames = DefaultFrames)
		{
			return Step("UiType", "Label", field, "Text", text, "MaxFrames", maxFrames);
		}

		public static string See(string label, int maxFrames = DefaultFrames)
		{
			return Step("UiSee", "Label", label, "MaxFrames", maxFrames);
		}

		public static string NotSee(string label, int maxFrames = DefaultFrames)
		{
			return Step("UiNotSee", "Label", label, "MaxFrames", maxFrames);
		}

		public static string Event(string name)
		{
			return Step("UiEvent", "Name", name);
		}

		public static string Call(string type, string method)
		{
			return Step("UiCall", "Type", type, "Method", method);
		}

		public static string Escape()
		{
			return Key("Escape");
		}

		public static string Frames(int frames)
		{
			return Step("UiFrames", "Count", frames);
		}

		public static string Key(string key, int frames = 1, string with = "")
		{
			return Step("UiKey", "Key", key, "Frames", frames, "With", with);
		}

		public static string GuiClick(string text, int maxFrames = DefaultFrames)
		{
			return Step("UiGuiClick", "Label", text, "MaxFrames", maxFrames);
		}

		public static string GuiType(string shown, string text, int maxFrames = DefaultFrames)
		{
			return Step("UiGuiType", "Label", shown, "Text", text, "MaxFrames", maxFrames);
		}

		public static string Mouse(float x, float y)
		{
			return Step("UiMouse", "X", x, "Y", y);
		}

		public static string MouseMove(float x, float y, int frames = 1)
		{
			return Step("UiMouse", "X", x, "Y", y, "Frames", frames, "Move", true);
		}

		public static string Scroll(float amount, int frames = 1)
		{
			return Step("UiMouse", "Scroll", amount, "Frames", frames, "Move", true);
		}

		public static string Press(string path, string option = "", int maxFrames = DefaultFrames)
		{
			return Step("UiPress", "Label", path, "Option", option, "MaxFrames", maxFrames);
		}

		public static string Gone(string path, int maxFrames = DefaultFrames)
		{
			return Step("UiGone", "Label", path, "MaxFrames", maxFrames);
		}

		/// <summary>The steps to play before the game is launched, for GameRun.BeforeLaunch.</summary>
		public static string BeforeLaunch(params string[] steps)
		{
			return "[" + string.Join(",", steps) + "]";
		}
	}

	/// <summary>An element a user sees: its label, and what pressing it does (null when it is not pressed).</summary>
	public sealed class UiElement
	{
		public string Label;
		public object Target;
		public Action Press;

		public override string ToString()
		{
			return UiWalker.Plain(Label).Replace('\n', ' ') + " (" + Target.GetType().Name + ")";
		}
	}

	/// <summary>A step that looks for something each frame, failing the script when it is not found in time.</summary>
	public abstract class UiStep : AbstractBootInstruction
	{
		public string Label { get; set; } = "";
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		/// <summary>Tries once; true when the step is done.</summary>
		protected abstract bool Try();

		protected abstract string Describe();

		public override InstructionState Run()
		{
			if (Try())
			{
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			string shown = string.Join(" | ", UiWalker.Elements().Where(e => UiWalker.Plain(e.Label).Length > 0).Select(e => e.ToString()));
			AdvLogger.LogError("UI driver: " + Describe() + " within " + MaxFrames + " frames. Shown: " + shown, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Presses the button (or selects the tab) of the label.</summary>
	public class UiClick : UiStep
	{
		protected override bool Try()
		{
			UiElement element = UiWalker.Find(Label, e => e.Press != null);
			if (element == null)
			{
				return false;
			}
			AdvLogger.LogInfo("UI driver: pressing " + element, LogOptions.ConsoleText);
			element.Press();
			return true;
		}

		protected override string Describe()
		{
			return "no button \"" + Label + "\" to press";
		}
	}

	/// <summary>Types the text into the text box of the label.</summary>
	public class UiType : UiStep
	{
		public string Text { get; set; } = "";

		protected override bool Try()
		{
			if (GuiPopUp.Instance.Current is PopupTextInput input && (Label.Length == 0 || UiWalker.Matches(input.Message, Label, true) || UiWalker.Matches(input.Title, Label, true)))
			{
				AdvLogger.LogInfo("UI driver: typing \"" + Text + "\" into the pop-up " + input.Title, LogOptions.ConsoleText);
				input.Text = Text;
				return true;
			}
			foreach (IInterpretter box in UiWalker.Shown().Where(i => i.GetType().GetMethod("Enter", new[] { typeof(string) }) != null))
			{
				if (Label.Length == 0 || UiWalker.Matches(UiWalker.Read(box, "Label"), Label, false) || UiWalker.Matches(UiWalker.Read(box, "Label"), Label, true))
				{
					AdvLogger.LogInfo("UI driver: typing \"" + Text + "\" into " + UiWalker.Read(box, "Label"), LogOptions.ConsoleText);
					box.GetType().GetMethod("Enter", new[] { typeof(string) }).Invoke(box, new object[] { Text });
					return true;
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "no text box \"" + Label + "\" to type into";
		}
	}

	/// <summary>Waits until an element of the label is shown.</summary>
	public class UiSee : UiStep
	{
		protected override bool Try()
		{
			return UiWalker.Find(Label, e => true) != null;
		}

		protected override string Describe()
		{
			return "nothing \"" + Label + "\" shown";
		}
	}

	/// <summary>Waits until no element of the label is shown.</summary>
	public class UiNotSee : UiStep
	{
		protected override bool Try()
		{
			return UiWalker.Find(Label, e => true) == null;
		}

		protected override string Describe()
		{
			return "\"" + Label + "\" still shown";
		}
	}

	/// <summary>Raises GameEvents.&lt;Name&gt;, as the game's input code does for a key.</summary>
	public class UiEvent : AbstractBootInstruction
	{
		public string Name { get; set; } = "";

		public override InstructionState Run()
		{
			FieldInfo field = typeof(GameEvents).GetField(Name, BindingFlags.Public | BindingFlags.Static);
			if (field == null || !(field.GetValue(null) is GameEvent gameEvent))
			{
				AdvLogger.LogError("UI driver: no game event " + Name, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
				return InstructionState.FailedAndAbortSequence;
			}
			AdvLogger.LogInfo("UI driver: raising " + Name, LogOptions.ConsoleText);
			gameEvent.Trigger();
			return InstructionState.Done;
		}
	}

	/// <summary>Calls a static method without arguments ("Namespace.Type, Assembly" and the method's name).</summary>
	public class UiCall : AbstractBootInstruction
	{
		public string Type { get; set; } = "";
		public string Method { get; set; } = "";

		public override InstructionState Run()
		{
			MethodInfo method = System.Type.GetType(Type)?.GetMethod(Method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, System.Type.EmptyTypes, null);
			if (method == null)
			{
				AdvLogger.LogError("UI driver: no static method " + Method + " of " + Type, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
				return InstructionState.FailedAndAbortSequence;
			}
			AdvLogger.LogInfo("UI driver: calling " + Type + "." + Method, LogOptions.ConsoleText);
			method.Invoke(null, null);
			return InstructionState.Done;
		}
	}

	/// <summary>Waits a number of frames.</summary>
	public class UiFrames : AbstractBootInstruction
	{
		public int Count { get; set; } = 1;
		int _frames;

		public override InstructionState Run()
		{
			return ++_frames >= Count ? InstructionState.Done : InstructionState.InProgress;
		}
	}

	/// <summary>Presses a key or mouse button (a KeyCode name), holds it for a number of frames and releases it.</summary>
	public class UiKey : AbstractBootInstruction
	{
		public string Key { get; set; } = "";
		public int Frames { get; set; } = 1;
		public string With { get; set; } = "";
		int _frames;

		public override InstructionState Run()
		{
			UnityEngine.KeyCode with = UnityEngine.KeyCode.None;
			if (With.Length > 0 && !Enum.TryParse(With, out with))
			{
				AdvLogger.LogError("UI driver: no key " + With, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
				return InstructionState.FailedAndAbortSequence;
			}
			if (_frames == 0 && With.Length > 0)
			{
				UnityEngine.Input.PressKey(with);
			}
			foreach (string name in Key.Split('+'))
			{
				UnityEngine.KeyCode key;
				if (!Enum.TryParse(name, out key))
				{
					AdvLogger.LogError("UI driver: no key " + name, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
					return InstructionState.FailedAndAbortSequence;
				}
				if (_frames == 0)
				{
					AdvLogger.LogInfo("UI driver: pressing the key " + key + (With.Length > 0 ? " with " + with : "") + " for " + Frames + " frames", LogOptions.ConsoleText);
					UnityEngine.Input.PressKey(key);
				}
				if (_frames == Frames)
				{
					UnityEngine.Input.ReleaseKey(key);
				}
			}
			if (_frames == Frames && With.Length > 0)
			{
				UnityEngine.Input.ReleaseKey(with);
			}
			return _frames++ < Frames ? InstructionState.InProgress : InstructionState.Done;
		}
	}

	/// <summary>Clicks the immediate-GUI button or toggle of the label when it is next drawn.</summary>
	/// <summary>Puts the mouse at a point of the screen, or moves it (or turns its wheel) by the mouse axes for a number of frames.</summary>
	public class UiMouse : AbstractBootInstruction
	{
		public float X { get; set; }
		public float Y { get; set; }
		public float Scroll { get; set; }
		public int Frames { get; set; } = 1;
		public bool Move { get; set; }
		int _frames;

		public override InstructionState Run()
		{
			if (!Move)
			{
				UnityEngine.Input.SetMousePosition(new UnityEngine.Vector3(X, Y, 0f));
				return InstructionState.Done;
			}
			UnityEngine.Input.SetAxis("Mouse X", X);
			UnityEngine.Input.SetAxis("Mouse Y", Y);
			UnityEngine.Input.SetAxis("Mouse ScrollWheel", Scroll);
			if (_frames++ < Frames)
			{
				return InstructionState.InProgress;
			}
			UnityEngine.Input.SetAxis("Mouse X", 0f);
			UnityEngine.Input.SetAxis("Mouse Y", 0f);
			UnityEngine.Input.SetAxis("Mouse ScrollWheel", 0f);
			return InstructionState.Done;
		}
	}

	/// <summary>Types the text into the next immediate-GUI text field drawn showing the label.</summary>
	public class UiGuiType : UiStep
	{
		public string Text { get; set; } = "";
		bool _asked;

		protected override bool Try()
		{
			if (!_asked)
			{
				AdvLogger.LogInfo("UI driver: typing \"" + Text + "\" into the GUI text field showing or named \"" + Label + "\"", LogOptions.ConsoleText);
				UnityEngine.GUI.Type(Label, Text);
				_asked = true;
			}
			return !UnityEngine.GUI.TypePending;
		}

		public override InstructionState Run()
		{
			InstructionState state = base.Run();
			if (state == InstructionState.FailedAndAbortSequence)
			{
				UnityEngine.GUI.Type(null, null);
			}
			return state;
		}

		protected override string Describe()
		{
			return "no GUI text field showing or named \"" + Label + "\" drawn to type into";
		}
	}

	public class UiGuiClick : UiStep
	{
		bool _asked;

		protected override bool Try()
		{
			if (!_asked)
			{
				List<string> drawn = UnityEngine.GUI.Drawn;
				string text = drawn.FirstOrDefault(t => UiWalker.Matches(t, Label, false)) ?? drawn.FirstOrDefault(t => UiWalker.Matches(t, Label, true));
				if (text == null)
				{
					return false;
				}
				AdvLogger.LogInfo("UI driver: clicking the GUI control " + UiWalker.Plain(text).Replace('\n', ' '), LogOptions.ConsoleText);
				UnityEngine.GUI.Click(text);
				_asked = true;
			}
			return !UnityEngine.GUI.ClickPending;
		}

		public override InstructionState Run()
		{
			InstructionState state = base.Run();
			if (state == InstructionState.FailedAndAbortSequence)
			{
				UnityEngine.GUI.Click(null);
			}
			return state;
		}

		protected override string Describe()
		{
			return "no GUI control \"" + Label + "\" drawn to click (drawn: " + string.Join(" | ", UnityEngine.GUI.Drawn.Select(t => UiWalker.Plain(t).Replace('\n', ' '))) + ")";
		}
	}

	/// <summary>Presses the uGUI Button of the scene's object at the path (Label), or picks the Option of its Dropdown.</summary>
	public class UiPress : UiStep
	{
		public string Option { get; set; } = "";

		protected override bool Try()
		{
			GameObject found = GameObject.Find(Label);
			Dropdown dropdown = found == null ? null : found.GetComponent<Dropdown>();
			Button button = found == null ? null : found.GetComponent<Button>();
			if (Option.Length > 0 && dropdown != null && dropdown.options.Exists(o => o.text == Option))
			{
				AdvLogger.LogInfo("UI driver: picking " + Option + " in " + Label, LogOptions.ConsoleText);
				dropdown.value = dropdown.options.FindIndex(o => o.text == Option);
				return true;
			}
			if (Option.Length > 0 || button == null)
			{
				return false;
			}
			AdvLogger.LogInfo("UI driver: pressing " + Label, LogOptions.ConsoleText);
			button.onClick.Invoke();
			return true;
		}

		protected override string Describe()
		{
			return Option.Length > 0 ? "no option \"" + Option + "\" in \"" + Label + "\" to pick" : "no button \"" + Label + "\" to press";
		}
	}

	/// <summary>Waits until the scene has no object at the path (Label).</summary>
	public class UiGone : UiStep
	{
		protected override bool Try()
		{
			return GameObject.Find(Label) == null;
		}

		protected override string Describe()
		{
			return "\"" + Label + "\" still in the scene";
		}
	}

	/// <summary>
	/// Plays steps before the game is launched (at the boot menu and the splash screen), one a frame, as the boot script's
	/// runner does; kept through scene loads. A failing step cancels the boot script too (the run exits with code 1).
	/// </summary>
	public class UiBeforeLaunch : MonoBehaviour
	{
		public List<IBootInstruction> Steps = new List<IBootInstruction>();

		void Update()
		{
			if (Steps.Count == 0)
			{
				return;
			}
			InstructionState state = Steps[0].Run();
			if (state == InstructionState.Done)
			{
				Steps.RemoveAt(0);
			}
			else if (state == InstructionState.FailedAndAbortSequence)
			{
				Steps.Clear();
				GameBootScriptManager.OurBootScript = null;
			}
		}
	}

	/// <summary>Walks the active GUIs to what a user sees: each console window's tabs and its shown screen's visible elements.</summary>
	public static class UiWalker
	{
		static readonly Regex Tags = new Regex("<[^>]*>");

		/// <summary>The text as a user reads it: the game's emphasis marks (<<...>>, <!...!>) and rich-text tags left out, trimmed.</summary>
		public static string Plain(string text)
		{
			return Tags.Replace((text ?? "").Replace("<<", "").Replace(">>", "").Replace("<!", "").Replace("!>", ""), "").Trim();
		}

		public static bool Matches(string label, string wanted, bool contained)
		{
			string plain = Plain(label);
			return contained ? plain.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0 : string.Equals(plain, wanted, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The element of the label that passes the filter: an exact match first, then one that contains it.</summary>
		public static UiElement Find(string label, Func<UiElement, bool> filter)
		{
			List<UiElement> elements = Elements().Where(filter).ToList();
			return elements.FirstOrDefault(e => Matches(e.Label, label, false)) ?? elements.FirstOrDefault(e => Matches(e.Label, label, true));
		}

		static IEnumerable<ConsoleWindow> Windows()
		{
			foreach (object gui in GuiDisplayer.GetSingleton().ActiveGuis.ToArray())
			{
				if (gui.GetType().GetField("Windows")?.GetValue(gui) is List<ConsoleWindow> windows)
				{
					foreach (ConsoleWindow window in windows.ToArray())
					{
						if (!window.Closed)
						{
							yield return window;
						}
					}
				}
			}
		}

		/// <summary>The visible interpretters of the shown screens.</summary>
		public static IEnumerable<IInterpretter> Shown()
		{
			foreach (ConsoleWindow window in Windows())
			{
				ConsoleUiScreen screen = window.Screen;
				if (screen == null)
				{
					continue;
				}
				foreach (ScreenSegmentAbstract segment in screen.Segments.ToArray())
				{
					if (!segment.IsVisible)
					{
						continue;
					}
					foreach (IInterpretter interpretter in segment.Interpretters.ToArray())
					{
						if (interpretter != null && interpretter.IsVisible)
						{
							yield return interpretter;
						}
					}
				}
			}
		}

		public static List<UiElement> Elements()
		{
			List<UiElement> elements = new List<UiElement>();
			// The pop-up in front (a user answers them one at a time): its title, message and answers, found before the
			// windows' elements of the same label.
			IPopup popup = GuiPopUp.Instance.Current;
			if (popup is PopupAbstract shown)
			{
				elements.Add(new UiElement { Label = shown.Title, Target = shown });
			}
			if (popup is PopupConfirmation confirmation)
			{
				elements.Add(new UiElement { Label = confirmation.Message, Target = confirmation });
				elements.Add(new UiElement { Label = confirmation.YesText, Target = confirmation, Press = () => confirmation.Answer(true) });
				elements.Add(new UiElement { Label = confirmation.NoText, Target = confirmation, Press = () => confirmation.Answer(false) });
			}
			else if (popup is PopupTextInput input)
			{
				elements.Add(new UiElement { Label = input.Message, Target = input });
				elements.Add(new UiElement { Label = input.AcceptText, Target = input, Press = () => input.Answer(input.Text, true) });
			}
			else if (popup is PopupInfo info)
			{
				elements.Add(new UiElement { Label = info.Message, Target = info });
				elements.Add(new UiElement { Label = "Ok", Target = info, Press = info.Ok });
			}
			foreach (ConsoleWindow window in Windows())
			{
				if (window.AllScreens.Count > 1)
				{
					foreach (ConsoleUiScreen tab in window.AllScreens.ToArray())
					{
						ConsoleWindow owner = window;
						elements.Add(new UiElement { Label = tab.Name?.Name, Target = tab, Press = () => owner.Screen = tab });
					}
				}
			}
			foreach (IInterpretter interpretter in Shown())
			{
				MethodInfo activate = interpretter.GetType().GetMethod("Activate", System.Type.EmptyTypes);
				string label = interpretter.ToString();
				if (interpretter.GetType().GetMethod("Enter", new[] { typeof(string) }) != null)
				{
					label = Read(interpretter, "Label");
				}
				elements.Add(new UiElement
				{
					Label = label,
					Target = interpretter,
					Press = activate == null ? null : () => activate.Invoke(interpretter, null)
				});
			}
			return elements;
		}

		/// <summary>The text of a getter field of a subjective interpretter (e.g. a text box's Label), read from its subject.</summary>
		public static string Read(object interpretter, string field)
		{
			object getter = interpretter.GetType().GetField(field)?.GetValue(interpretter);
			MethodInfo get = getter?.GetType().GetMethod("GetFromSubject");
			if (get == null)
			{
				return "";
			}
			object subject = interpretter.GetType().GetProperty("Subject")?.GetValue(interpretter);
			return get.Invoke(getter, new[] { subject }) as string ?? "";
		}
	}
}

/// <summary>
/// The .NET runtime's startup hook, run before the game's start when a run names Tests.dll in DOTNET_STARTUP_HOOKS
/// (GameRun.BeforeLaunch): adds the behaviour that plays the steps given in UI_BEFORE_LAUNCH.
/// </summary>
internal static class StartupHook
{
	public static void Initialize()
	{
		GameObject driver = new GameObject("UI driver");
		UnityEngine.Object.DontDestroyOnLoad(driver);
		driver.AddComponent<Tests.UiBeforeLaunch>().Steps = JsonConvert.DeserializeObject<List<IBootInstruction>>(
			Environment.GetEnvironmentVariable("UI_BEFORE_LAUNCH"), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
	}
}
