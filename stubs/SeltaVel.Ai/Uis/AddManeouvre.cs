// Replacement for the framework's AddManeouvre, written from its callers.
using System;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// The window that adds a manoeuvre to an AI: one button for each manoeuvre that carries an
	/// AiManoeuvre attribute; the new manoeuvre takes a new guid and the attribute's name.
	/// </summary>
	public class AddManeouvre : ConsoleUi<AiMaster>
	{
		public AddManeouvre(AiMaster master) : base(master)
		{
		}

		/// <summary>Told of the manoeuvre added, once this window has closed.</summary>
		public Action<AiBaseAbstract> Added;

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Add manoeuvre", WindowSizing.GetCentralNarrowTall());
			window.Screen = new VehicleAiTab(window, _focus, "Manoeuvres", "The manoeuvres that can be added", Build);
			return window;
		}

		private void Build(VehicleAiTab tab)
		{
			tab.CreateHeader("Add manoeuvre");
			ScreenSegmentStandard segment = tab.CreateStandardSegment();
			foreach (Type type in typeof(ManoeuvreAbstract).Assembly.GetTypes())
			{
				if (type.IsAbstract || !typeof(ManoeuvreAbstract).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				AiManoeuvreAttribute attribute = Attribute.GetCustomAttribute(type, typeof(AiManoeuvreAttribute)) as AiManoeuvreAttribute;
				if (attribute == null)
				{
					continue;
				}
				Type chosen = type;
				segment.AddInterpretter(Button.Quick(attribute.Name, new ToolTip(attribute.Description), delegate
				{
					ManoeuvreAbstract manoeuvre = (ManoeuvreAbstract)Activator.CreateInstance(chosen);
					manoeuvre.OurId.Guid = Guid.NewGuid();
					manoeuvre.OurId.Name = attribute.Name;
					_focus.AddManoeuvre(manoeuvre);
					Windows[0].CloseWindow();
					Added?.Invoke(manoeuvre);
				}));
			}
		}
	}
}
