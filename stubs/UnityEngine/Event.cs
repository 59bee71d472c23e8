// Stand-in for the engine's Event, written from its callers: the GUI event being handled (a repaint, with no
// key or button, during OnGUI).
namespace UnityEngine
{
	public sealed class Event
	{
		public Event()
		{
		}

		public Event(EventType type)
		{
			this.type = type;
		}

		public static Event current { get; set; }

		public EventType type { get; set; }
		/// <summary>
		/// After Use() this gives Used here, while Unity's rawType keeps the type the event had
		/// before it was used.
		/// </summary>
		public EventType rawType { get { return type; } }
		public Vector2 mousePosition { get; set; }
		public Vector2 delta { get; set; }
		public int button { get; set; }
		public int clickCount { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public EventModifiers modifiers { get; set; }
		public string commandName { get; set; }

		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
		public bool command { get { return (modifiers & EventModifiers.Command) != 0; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

		public void Use()
		{
			type = EventType.Used;
		}
	}
}
