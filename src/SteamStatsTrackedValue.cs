/*
 * Accumulates a value each step and rolls it into per-second rates and per-minute totals, kept in
 * 60-slot arrays indexed by second and minute, where -1 marks an empty slot.
 */
using UnityEngine;

public class SteamStatsTrackedValue {
	public float CurrentSum { get; private set; }
	public float LastSecondAverage { get; private set; }
	public float LastMinuteAverage { get; private set; }
    public float[] SecondSums { get; } = new float[60];
    public float[] MinuteSums { get; } = new float[60];
    public float[] Last5Seconds { get; } = new float[5];

    public float Last5SecondAverage {
        get {
			float sum = 0;
			for (var i = 0; i < 5; i++)
				sum += Mathf.Max(0, Last5Seconds[i]);
			return sum / 5;
		}
	}

	public SteamStatsTrackedValue() {
		Reset();
	}

	public void Add(float value) {
		CurrentSum += value;
	}

	public void MarkNewSecond(int lastSecondIndex, float lastActualLength) {
		// Intervals just under one second are treated as exactly one, so the rate is not slightly
		// inflated.
		if (lastActualLength > 0.99f && lastActualLength < 1)
			lastActualLength = 1;

		SecondSums[lastSecondIndex] = CurrentSum / lastActualLength;
		Last5Seconds[lastSecondIndex % 5] = SecondSums[lastSecondIndex];
		LastSecondAverage = SecondSums[lastSecondIndex];
		CurrentSum = 0;
	}

	public void MarkNewMinute(int lastMinuteIndex) {
		MinuteSums[lastMinuteIndex] = 0;
		var flatValues = 0;

		for (var i = 0; i < 60; i++) {
			if (SecondSums[i] < 0) continue;

			MinuteSums[lastMinuteIndex] += SecondSums[i];
			flatValues++;
			// Resetting consumed seconds to -1 keeps them out of the next minute's total.
			SecondSums[i] = -1;
		}

		if (flatValues > 0)
			MinuteSums[lastMinuteIndex] = MinuteSums[lastMinuteIndex] * 60 / flatValues;

		LastMinuteAverage = MinuteSums[lastMinuteIndex];
	}

    public void Reset() {
		for (var i = 0; i < 5; i++)
			Last5Seconds[i] = 0;
		for (var i = 0; i < 60; i++) {
			SecondSums[i] = -1;
			MinuteSums[i] = -1;
		}

		CurrentSum = 0;
		LastSecondAverage = 0;
		LastMinuteAverage = 0;
	}
}
