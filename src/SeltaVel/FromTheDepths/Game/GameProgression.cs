using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Game.Progression.Threaded;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.StrategicAi;

namespace SeltaVel.FromTheDepths.Game
{
	/// <summary>
	/// Lazily created singleton that carries the progression of the running instance: its strategic
	/// AI, its victory assessment, and the flags that keep a score off the leaderboard. A scene
	/// change starts a new instance, so the assessment and the flags are reset then; the AI state
	/// is loaded and dumped by its callers. Each second of a running instance the server assesses
	/// victory and, in a campaign, runs the strategic AI; every fixed update the instance's game time
	/// follows the game timer and an adventure is stepped, and its threaded game calculations (forces,
	/// fleets, resources) run on the fixed update's task pool.
	/// </summary>
	public class GameProgression
	{
		private static GameProgression _instance = null;
		public static GameProgression Instance
		{
			get
			{
				return _instance ?? (_instance = new GameProgression());
			}
		}

		public AiProject AiProject { get; private set; } = new AiProject();

		public VictoryAssessment _victoryAssessment = new VictoryAssessment();

		/// <summary>Set when a design spawned in this instance failed its checksum.</summary>
		public bool ChecksumErrorRecordedInThisInstance;

		public bool OptOutOfLeaderboardInThisInstance;

		private readonly ThreadedGameCalcs _threadedGameCalcs = new ThreadedGameCalcs();

		private GameProgression()
		{
			TestTearDown.RegisterForSingletonTeardown(TeardownPhase.BeforeLevelLoaded, TearDown);
			GameEvents.SceneChange.RegWithEvent(Reset);
			GameEvents.Once_Second.RegWithEvent(AssessVictory);
			GameEvents.FixedUpdateEvent.RegWithEvent(FixedUpdate);
			GameEvents.Once_Second.RegWithEvent(OnceASecond);
			GameEvents.Pool.LastPhase.AddJob(_threadedGameCalcs);
		}

		private void TearDown()
		{
			Reset();
			_instance = null;
			GameEvents.SceneChange.UnregWithEvent(Reset);
			GameEvents.Once_Second.UnregWithEvent(AssessVictory);
			GameEvents.FixedUpdateEvent.UnregWithEvent(FixedUpdate);
			GameEvents.Once_Second.UnregWithEvent(OnceASecond);
			GameEvents.Pool.LastPhase.RemoveJob(_threadedGameCalcs);
		}

		private static bool InInstanceOf(InstanceType type)
		{
			return GAME_STATE.GetGameType() == enumGameType.instance && InstanceSpecification.i != null && InstanceSpecification.i.Header.Type == type;
		}

		private void FixedUpdate(ITimeStep dt)
		{
			if (GAME_STATE.GetGameType() == enumGameType.instance && InstanceSpecification.i != null)
			{
				InstanceSpecification.i.Progression.GameTime = GameTimer.Instance.GameTime;
			}
			if (InInstanceOf(InstanceType.Adventure))
			{
				AdventureModeProgression.RunAdventureMode(dt);
			}
		}

		private void OnceASecond(ITimeStep dt)
		{
			if (InInstanceOf(InstanceType.Campaign) && Net.NotClient)
			{
				AiProject.Run();
			}
		}

		/// <summary>Only the server assesses; it tells the clients the result.</summary>
		private void AssessVictory(ITimeStep t)
		{
			if (GAME_STATE.GetGameType() == enumGameType.instance && Net.NotClient)
			{
				_victoryAssessment.AssessVictory();
			}
		}

		private void Reset()
		{
			_victoryAssessment = new VictoryAssessment();
			ChecksumErrorRecordedInThisInstance = false;
			OptOutOfLeaderboardInThisInstance = false;
		}

		/// <summary>Makes a saved AI state the running one.</summary>
		public void LoadThisExecutionManager(ExecutionManager executionManager)
		{
			AiProject.ExecutionManager = executionManager;
		}
	}
}
