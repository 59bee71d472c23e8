// Replacement for the framework's AddBehaviourWindow, written from its callers.
using System;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// The window that adds a behaviour to an AI: one button for each behaviour that carries an
	/// AiBehaviour attribute; the new behaviour takes a new guid and the attribute's name.
	/// </summary>
	public class AddBehaviourWindow : ConsoleUi<AiMaster>
	{
		public AddBehaviourWindow(AiMaster master) : base(master)
		{
		}

		/// <summary>Told of the behaviour added, once this window has closed.</summary>
		public Action<AiBaseAbstract> Added;

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Add behaviour", WindowSizing.GetCentralNarrowTall());
			window.Screen = new VehicleAiTab(window, _focus, "Behaviours", "The behaviours that can be added", Build);
			return window;
		}

		private void Build(VehicleAiTab tab)
		{
			tab.CreateHeader("Add behaviour");
			ScreenSegmentStandard segment = tab.CreateStandardSegment();
			foreach (Type type in typeof(BehaviourAbstract).Assembly.GetTypes())
			{
				if (type.IsAbstract || !typeof(BehaviourAbstract).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				AiBehaviourAttribute attribute = Attribute.GetCustomAttribute(type, typeof(AiBehaviourAttribute)) as AiBehaviourAttribute;
				if (attribute == null)
				{
					continue;
				}
				Type chosen = type;
				segment.AddInterpretter(Button.Quick(attribute.Name, new ToolTip(attribute.Description), delegate
				{
					BehaviourAbstract behaviour = (BehaviourAbstract)Activator.CreateInstance(chosen);
					behaviour.OurId.Guid = Guid.NewGuid();
					behaviour.OurId.Name = attribute.Name;
					_focus.AddBehaviour(behaviour);
					Windows[0].CloseWindow();
					Added?.Invoke(behaviour);
				}));
			}
		}
	}
}
