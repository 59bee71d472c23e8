// Replacement for the framework's GameEvents (the game-wide events that code registers with), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;

namespace SeltaVel.Core.Timing
{
	public class GameEvents
	{
		public delegate void FrameShift(UniversalFrame frame, UniversalTransform newCoord, UniversalTransform oldCoord, Vector3d difference);

		/// <summary>Raised when the floating origin moves.</summary>
		public static event FrameShift FrameShifted;

		public static readonly GameEvent PreAwakeEvent = new GameEvent();
		public static readonly GameEvent AfterPriorBeforeAwake = new GameEvent();
		public static readonly GameEvent AwakeEvent = new GameEvent();
		public static readonly GameEvent StartEvent = new GameEvent();
		public static readonly GameEvent SceneChange = new GameEvent();
		public static readonly GameEvent UniverseChange = new GameEvent();
		public static readonly GameEvent GameQuit = new GameEvent();
		public static readonly GameEvent ProfileChange = new GameEvent();
		public static readonly GameEvent LanguageChanged = new GameEvent();
		public static readonly GameEvent ShadowsSettingRedefined = new GameEvent();
		public static readonly GameEvent ClearBattleEffects = new GameEvent();
		public static readonly GameEvent OnEnterBuildMode = new GameEvent();
		public static readonly GameEvent OnExitBuildMode = new GameEvent();
		public static readonly GameEvent BoardSectionCaptured = new GameEvent();
		public static readonly GameEvent OnGui = new GameEvent();
		public static readonly GameEvent PrePrePreLateUpdate = new GameEvent();
		public static readonly GameEvent PreLateUpdate = new GameEvent();
		public static readonly GameEvent LateUpdate = new GameEvent();
		public static readonly GameEvent AfterLateUpdate = new GameEvent();
		public static readonly GameEvent RenderInSecondaryCamera = new GameEvent();

		public static readonly GameEventWithArgument<ITimeStep> PrePreUpdateEvent = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> PreUpdateEvent = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> UpdateEvent = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> PrePreFixedUpdateEvent = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> PreFixedUpdateEvent = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> FixedUpdateEvent = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> FixedUpdateEventThree = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> PrePreLateUpdate = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> Twice_Second = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> Half_Second = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> Once_Second = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> Four_Second_PlayerTime = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<ITimeStep> Twelve_Minute = new GameEventWithArgument<ITimeStep>();
		public static readonly GameEventWithArgument<object> UnitDefeated = new GameEventWithArgument<object>();
		public static readonly GameEventWithArgument<UiSettings> UiSettingsRedefined = new GameEventWithArgument<UiSettings>();

		/// <summary>Jobs run on the pool each fixed update, phase by phase.</summary>
		public static readonly TaskPool Pool = new TaskPool(4);

		/// <summary>Jobs run on the pool each frame update, phase by phase.</summary>
		public static readonly TaskPool PoolUpdate = new TaskPool(4);

		/// <summary>What the player's input is working on.</summary>
		public static IUserInput UserInputInterface { get; set; }

		/// <summary>Work handed to the main thread from other threads.</summary>
		public static readonly MainThreadCallbacks Callbacks = new MainThreadCallbacks();

		public static readonly GameEvent InstanceChanged = new GameEvent();
		public static readonly GameEvent GameMenuDesired = new GameEvent();
		public static readonly GameEvent OriginMoved = new GameEvent();

		/// <summary>Tells everything registered that the game is closing, then closes it.</summary>
		public void __GameQuit()
		{
			GameQuit.Trigger();
			UnityEngine.Application.Quit();
		}

		public void __ClearBattleEffects() => ClearBattleEffects.Trigger();
		public void __UnitDefeated(object unit) => UnitDefeated.Trigger(unit);
		public void __UniverseChange() => UniverseChange.Trigger();
		public void __OriginMoved() => OriginMoved.Trigger();
		public void __OnEnterBuildMode() => OnEnterBuildMode.Trigger();
		public void __OnExitBuildMode() => OnExitBuildMode.Trigger();
		public void __LanguageChanged() => LanguageChanged.Trigger();
		public void __InstanceChanged() => InstanceChanged.Trigger();
		public void __GameMenuDesired() => GameMenuDesired.Trigger();

		public static void TriggerFrameShift(UniversalFrame frame, UniversalTransform newCoord, UniversalTransform oldCoord, Vector3d difference)
		{
			FrameShifted?.Invoke(frame, newCoord, oldCoord, difference);
		}
	}
}
