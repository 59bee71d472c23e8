/*
 * Tracks game-time second and minute boundaries for steam statistics; each TimeStep call compares
 * the second-of-minute and minute-of-hour indices with those from the previous call to set the
 * IsNew flags.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using UnityEngine;

public class SteamStatsTimeTracker {
    public float TimeStarted { get; }
    public int SecondIndex { get; private set; }
    public int MinuteIndex { get; private set; }
    public bool IsNewSecond { get; private set; }
    public bool IsNewMinute { get; private set; }
    public float LastIntervalLength { get; private set; }

    private float _currentSecondStart;

    public SteamStatsTimeTracker() {
        TimeStarted = GameTimer.Instance.GameTime;
        SecondIndex = Mathf.FloorToInt(TimeStarted % 60);
        MinuteIndex = Mathf.FloorToInt(TimeStarted / 60 % 60);
        _currentSecondStart = TimeStarted;
    }

    public void TimeStep() {
        var currentTime = GameTimer.Instance.GameTime;
        var newSecond = Mathf.FloorToInt(currentTime % 60);
        var newMinute = Mathf.FloorToInt(currentTime / 60 % 60);

        IsNewSecond = newSecond != SecondIndex;
        IsNewMinute = newMinute != MinuteIndex;
        SecondIndex = newSecond;
        MinuteIndex = newMinute;

        if (!IsNewSecond) return;

        // Measures the actual length of the second just finished: starting at 12.3 and crossing at
        // 13.02 gives 0.72 for the first interval.
        LastIntervalLength = (currentTime - _currentSecondStart).R4();
        _currentSecondStart = currentTime;
    }
}
