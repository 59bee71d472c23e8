/*
 * Drives Unity's Time.timeScale and Time.fixedDeltaTime from a player speed factor, a pause flag,
 * GUI pause requests and a list of timed slow-down requests; on network clients it uses the
 * server's slow factor instead. The constructor hooks the speed keys, Reset on scene change,
 * Update on the update event, and network serialisation. Update smooths _slowFactor, which is the
 * inverse of timeScale, toward GetSlowestDesiredSpeed() / gameSpeedFactor and writes to Unity time
 * only when the value changes. WriteStream sends _slowFactor, and ReadStream feeds it into the
 * interpolator that clients read in Update. SetTimeScale tells constructs about pause and unpause
 * before the scale changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Regulation;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.Benchmarkers;
using SeltaVel.Ui.Special.ScrollingMessages;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameSpeedManager : ISerialisedOverNetwork
{
	public static ILocFile _locFile;
	private FtdKeyMap _keyMap;
	private MPerformance _performance;
	
	static GameSpeedManager()
	{
		_instance = null;
		_locFile = Loc.GetFile("Game_SpeedManager");
	}

	public static GameSpeedManager Instance
	{
		get
		{
			// Created lazily on first access; TearDown sets _instance back to null, so the next
			// access builds a new instance and registers its handlers again.
			return _instance ?? (_instance = new GameSpeedManager());
		}
	}
	
	private GameSpeedManager()
	{
		TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Normal, TearDown);
		GameEvents.SceneChange.RegWithEvent(Reset, false);
		GameEvents.UpdateEvent.RegWithEvent(Update);
		_keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
		_performance = ProfileManager.Instance.GetModule<MPerformance>();
		{ KeyPressEvents.SlowDownTime.fnCondition = () => _keyMap.IsKey(KeyInputsFtd.SlowDownTime, KeyInputEventType.Held, ModifierAllows.Either); }
		{ KeyPressEvents.SpeedUpTime.fnCondition = () => _keyMap.IsKey(KeyInputsFtd.SpeedUpTime, KeyInputEventType.Held, ModifierAllows.Either); }
		// Each firing adds 0.01 to the factor. The cap is 10 only while ForceManager reports all
		// forces out of play, otherwise 1, so a factor of 0.99 becomes 1.0 and then stays there.
		KeyPressEvents.SpeedUpTime.KeyPressed += delegate()
		{
			//speeding up is gated behind all being destroyed and not building
			if (ForceManager.Instance.AreAllForcesOutOfPlay())
			{
				gameSpeedFactor = Mathf.Min(gameSpeedFactor + 0.01f, 10f);
			}
			else
			{
				gameSpeedFactor = Mathf.Min(gameSpeedFactor + 0.01f, 1f);
			}
		};
		
		// The floor of 0.1 keeps gameSpeedFactor above zero, because Update divides by it.
		KeyPressEvents.SlowDownTime.KeyPressed += delegate()
		{
			gameSpeedFactor = Mathf.Max(gameSpeedFactor - 0.01f, 0.1f);
		};
		// Under unit testing, Unity's global time settings are left untouched here and in Reset.
		if (!Constants.Get.IsUnitTesting)
		{
			SetStartTimes();
		}

		// Registers this object so the networking layer calls WriteStream and ReadStream.
		NetworkViewSerialisationInterface.SetSerialisingObject(this, 4);
	}
	
	/// <summary>
	/// The standard optimiser returns its inputs unchanged, so by default frame rate has no effect
	/// on speed.
	/// </summary>
	private IGameSpeedOptimiser _optimiser = new GameSpeedOptimiserStandard();

	private void TearDown()
	{
		_instance = null;
		GameEvents.SceneChange.UnregWithEvent(Reset);
		GameEvents.UpdateEvent.UnregWithEvent(Update);
	}

	private void SetStartTimes()
	{
		Time.maximumDeltaTime = GetMaxDeltaTimePref();
		Time.fixedDeltaTime = StartingFixedDeltaTime;
	}

	/// <summary>
	/// GamePaused is the player's own pause request. IsPaused reports whether timeScale is actually
	/// 0, which a GUI pause can also cause.
	/// </summary>
	public bool GamePaused { get; private set; }

	public bool IsPaused
	{
		get
		{
			return 0f == Time.timeScale;
		}
	}

	/// <summary>
	/// gameSpeedFactor is the player multiplier, kept between 0.1 and 10 by the keys.
	/// _slowFactorCurrently is the last value applied to Unity; -1 forces the normal branch of
	/// Update to reapply after a pause.
	/// </summary>
	public float gameSpeedFactor = 1f;
	private float _slowFactor = 1f;
	private float _slowFactorCurrently = 1f;
	private static GameSpeedManager _instance;
	public void Reset()
	{
		_slowDownRequests.Clear();
		_slowFactor = 1f;
		_slowFactorCurrently = 1f;
		gameSpeedFactor = 1f;
		if (!Constants.Get.IsUnitTesting)
		{
			SetTimeScale(1f);
			ResetFixedDeltaTime();
		}
		GamePaused = false;
	}

	private void ResetFixedDeltaTime()
	{
		Time.fixedDeltaTime = StartingFixedDeltaTime;
	}

	/// <summary>
	/// Works only when disconnected, meaning single player. Pausing is refused while build mode is
	/// active, but unpausing is always allowed.
	/// </summary>
	public void TogglePause()
	{
		if (Net.IsDisconnected)
		{
			if (!GamePaused)
			{
				if (cBuild.GetSingleton() == null || cBuild.GetSingleton().buildMode == enumBuildMode.inactive)
				{
					GamePaused = true;
					ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Format("String_GamePaused", "Game paused by pressing {0}", _keyMap.GetKeyDef(KeyInputsFtd.PauseGame))));
				}
			}
			else
			{
				GamePaused = false;
			}
		}
	}

    /// <summary>
    /// The IsPaused guard means constructs receive GamePaused only on a change from running to
    /// paused, not on every frame spent at timeScale 0. Null entries are skipped.
    /// </summary>
    private void OnTryPause() {
        if (IsPaused) return;
        foreach (MainConstruct c in StaticConstructablesManager.constructables) {
            c?.MainModuleDictionary.GamePaused();
        }
    }
    private void OnTryUnPause() {
        if (!IsPaused) return;
        foreach (MainConstruct c in StaticConstructablesManager.constructables) {
            c?.MainModuleDictionary.GameUnPaused();
        }
    }

	private void SetTimeScale(float newTimeScale) {
        // Notification runs before the assignment, so IsPaused still reflects the old scale when
        // the guards are checked.
        if (newTimeScale > 0f) OnTryUnPause(); else OnTryPause();
		Time.timeScale = newTimeScale;
	}
	
	/// <summary>
	/// At timeScale 1 this gives 40 physics steps per game second.
	/// </summary>
	public readonly static float StartingFixedDeltaTime = 0.025f;
	private float _fixedDeltaTimeToAimFor = 0.025f;
	public void Update(ITimeStep t)
	{
		
		_fixedDeltaTimeToAimFor = _optimiser.GetFixedDeltaTimeToAimFor(StartingFixedDeltaTime, ProcessorLoading.Instance.AverageFrameRate);
		
		if (Net.IsDisconnected)
		{
			if (_keyMap.IsKey(KeyInputsFtd.PauseGame, KeyInputEventType.DownThisFrame, ModifierAllows.Either))
			{
				TogglePause();
			}
		}
		if (Net.IsClient)
		{
			State w = NI.CalculateStateNow(new State(new float[]
			{
				this._slowFactor
			}, Network.time));
			this._slowFactor = w.f[0];
			this._slowFactor = Mathf.Max(this._slowFactor, 0.01f);
			// The client floor of 0.01 caps timeScale at 100. fixedDeltaTime is divided by the
			// same factor so the real time between physics steps stays at the target: with a
			// factor of 2, timeScale is 0.5, fixedDeltaTime is 0.0125, and one step still takes
			// 0.025 real seconds.
			SetTimeScale(Mathf.Clamp(1f / this._slowFactor, 0f, 100f));
			UnityEngine.Time.fixedDeltaTime = _fixedDeltaTimeToAimFor / _slowFactor;
		}
		else if (GuiDisplayer.GetSingleton().IsGUITryingToPauseGame())
		{
			// Only non-OPEN game types actually stop for a GUI pause; OPEN games keep running at
			// normal speed.
			if (GAME_STATE.GetGameType() != enumGameType.OPEN)
			{
				SetTimeScale(0f);
			}
			else
			{
				SetTimeScale(1f);
			}
			_slowFactorCurrently = -1f;
		}
		else if (GamePaused)
		{
			SetTimeScale(0f);
			_slowFactorCurrently = -1f;
		}
		else
		{
			// For example, a request of 4 with factor 1 gives a target of 4 (timeScale 0.25),
			// while no requests with factor 2 give 0.5 (timeScale 2). Smoothing from 1 toward 2
			// goes 1.1, 1.19 and so on, then snaps once within 0.01, so the change check below
			// eventually stops firing.
			var targetSlowFactor = GetSlowestDesiredSpeed() / gameSpeedFactor;
			this._slowFactor = 0.9f * this._slowFactor + 0.1f * targetSlowFactor;
			if (Mathf.Abs(this._slowFactor - targetSlowFactor) <= 0.01f)
			{
				this._slowFactor = targetSlowFactor;
			}
			if (this._slowFactor != this._slowFactorCurrently)
			{
				this._slowFactorCurrently = this._slowFactor;
				SetTimeScale(1f / this._slowFactor);
				Time.fixedDeltaTime = _fixedDeltaTimeToAimFor / _slowFactor;
			}
		}
		// maximumDeltaTime is at least one target physics step and at least 1 / DesiredMinimumFPS.
		Time.maximumDeltaTime = GetMaxDeltaTimePref();
	}

	private float GetMaxDeltaTimePref()
	{
		return Mathf.Max(_fixedDeltaTimeToAimFor, 1f / _performance.DesiredMinimumFPS);
	}

	/// <summary>
	/// Returns the largest WhatSpeed value among the requests, meaning the slowest game, starting
	/// from 1 so a request can never speed the game up; an empty list yields 1. At most one request
	/// is removed per call, the last one that reports exactly 1, so finished requests are pruned
	/// across successive frames. The optimiser may then adjust the result.
	/// </summary>
	public float GetSlowestDesiredSpeed()
	{
		var minSpeedFraction = 0f;
		var slowDownFactor = 1f;
		var findWhatToRemove = -1;
		for (int i = 0; i < this._slowDownRequests.Count; i++)
		{
			minSpeedFraction = this._slowDownRequests[i].WhatSpeed();
			if ((double) minSpeedFraction >= (double) slowDownFactor)
			{
				slowDownFactor = minSpeedFraction;
			}
			if ((double) minSpeedFraction == 1.0)
			{
				findWhatToRemove = i;
			}
		}
		if (findWhatToRemove != -1)
		{
			this._slowDownRequests.RemoveAt(findWhatToRemove);
		}

		return _optimiser.GetGameSpeed(slowDownFactor, ProcessorLoading.Instance.AverageFrameRate);
	}

	public void TimeSpeedChange(SlowDownTime slowDownTime)
	{
		// Slow-down requests are dropped while the benchmarker is running.
		if (!Benchmarker.GetSingleton().Running)
		{
			this._slowDownRequests.Add(slowDownTime);
		}
	}

	/// <summary>
	/// Holds the server states queued by ReadStream; clients evaluate it for the current network
	/// time in Update.
	/// </summary>
	private NetworkInterp NI = new NetworkInterp
	{
		ServerCopySlerpValue = 1f,
		ServerCopySlerpValueExtrapolation = 1f,
		Delay = 0f
	};
	private List<SlowDownTime> _slowDownRequests = new List<SlowDownTime>();
	public void WriteStream(BitStream stream)
	{
		float slowFactor = this._slowFactor;
		stream.Serialize(ref slowFactor);
	}

	public void ReadStream(BitStream stream, double timestamp)
	{
		float slowFactor = 0f;
		stream.Serialize(ref slowFactor);
		// The received slow factor is queued with its timestamp instead of being applied directly.
		this.NI.NewState(new State(new float[]
		{
			slowFactor
		}, timestamp));

	}
}
